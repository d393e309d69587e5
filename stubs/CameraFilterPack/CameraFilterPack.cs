// Stand-in for the Camera Filter Pack image effects, not its code: the filters the game adds keep their settings and draw nothing.
using UnityEngine;

public class CameraFilterPack_Drawing_Manga_FlashWhite : MonoBehaviour
{
    public float Size = 1f;
}

public class CameraFilterPack_Blur_Radial_Fast : MonoBehaviour
{
    public float Intensity = 0.125f;
}

public class CameraFilterPack_Vision_Rainbow : MonoBehaviour
{
    public float Speed = 1f;
    public float Colors = 0.5f;
    public float Vision = 0.5f;
}
