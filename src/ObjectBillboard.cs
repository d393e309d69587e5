using UnityEngine;

/// <summary>
/// Faces the camera's horizontal position, keeping y at 0.
/// </summary>
public class ObjectBillboard : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
		Vector3 lookPosition = Camera.main.transform.position;
		lookPosition.y = 0f;

		transform.LookAt(lookPosition);
	}
}
