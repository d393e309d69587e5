/*
 * Lazily creates one shared FlurryService the first time Instance is read and returns that object
 * on every later read.
 */
using UnityEngine;

public class FlurryService
{
    private static FlurryService _instance;

    public static FlurryService Instance
    {
        get
        {
            if (_instance == null)
            {
                _instance = new FlurryService();
            }

            return _instance;
        }
    }

    public void InitFlurry()
    {
    }
}
