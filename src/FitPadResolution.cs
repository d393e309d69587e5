/*
 * On wake, if the screen is wider than the CanvasScaler reference aspect, the scaler matches
 * height instead; for example, 1536x2048 (0.75) against 1080x1920 (0.5625).
 */
using UnityEngine;
using UnityEngine.UI;
public class FitPadResolution : MonoBehaviour
{

    private void Awake()
    {
       CanvasScaler scaler = GetComponent<CanvasScaler>();
       if (scaler!=null)
       {
           Vector2 res = scaler.referenceResolution;
           if (Screen.width / (float)Screen.height > res.x / res.y)
           {
               scaler.matchWidthOrHeight = 1.0f;
           }
       }
        
    }

    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }
}
