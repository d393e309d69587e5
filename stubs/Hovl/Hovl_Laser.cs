// Stand-in for Hovl Studio's laser effect scripts (Hovl_Laser, Hovl_Laser2), not their code: DisablePrepare marks the beam as ending.
using UnityEngine;

public class Hovl_Laser : MonoBehaviour
{
    public bool disabling { get; private set; }

    public void DisablePrepare() { disabling = true; }
}

public class Hovl_Laser2 : MonoBehaviour
{
    public bool disabling { get; private set; }

    public void DisablePrepare() { disabling = true; }
}
