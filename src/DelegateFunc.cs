/*
 * Declares callback delegate types that take no argument, or one bool, int, string, float or
 * generic value.
 */
using UnityEngine;

public class DelegateFunc : MonoBehaviour
{
    public delegate void call();
    public delegate void callParam01(bool a);
    public delegate void callParam02(int a);
    public delegate void callParam03(string a);
    public delegate void callParam04<in T>(T obj);
    public delegate void callParam05(float a);
}
