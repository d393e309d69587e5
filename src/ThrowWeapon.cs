/*
 * Holds a static reference to the most recently awakened instance and its list of throwable weapon
 * objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class ThrowWeapon : MonoBehaviour
{
    public static ThrowWeapon Instance;

    public List<GameObject> throwWeapons = new List<GameObject>();

    void Awake()
    {
        Instance = this;
    }
}
