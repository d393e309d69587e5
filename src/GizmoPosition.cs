using UnityEngine;

/// <summary>
/// Holds no logic; only its transform is of use.
/// </summary>
public class GizmoPosition : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {
        
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
