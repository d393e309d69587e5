// Stand-in for the gas tank asset's GasTankScript, not its code: keeps whether it has been hit.
using UnityEngine;

public class GasTankScript : MonoBehaviour
{
    public bool isHit;
}
