using UnityEngine;

public class AdMobTest : MonoBehaviour {

    // Use this for initialization
    void Start() {

    }

    // Update is called once per frame
    void Update() {

    }


    /// <summary>
    /// Button handler with an empty body, so clicking has no effect.
    /// </summary>
    public void OnClickAdTest() {

    }
}
