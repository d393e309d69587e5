// Stand-in for UnityEngine.TouchPhase (not Unity's code), which EasyTouch's Finger names; the game reads its touches from EasyTouch.
namespace UnityEngine
{
    public enum TouchPhase { Began = 0, Moved = 1, Stationary = 2, Ended = 3, Canceled = 4 }
}
