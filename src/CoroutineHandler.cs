/*
 * Runs a coroutine on its own throwaway GameObject created under a given parent, so the
 * coroutine's lifetime is tied to that object rather than to the caller. StartCoroutineEvent
 * builds the object, adds this component and starts the enumerator; Update destroys the object on
 * a frame where the enumerator's Current is null, and Stop destroys it on demand.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CoroutineHandler : MonoBehaviour
{
    private IEnumerator enumerator = null;
    public Coroutine owenr = null;

    // Update is called once per frame
    void Update()
    {
        if (enumerator != null && enumerator.Current == null)
        {
            Destroy(gameObject);
        }
    }

    void Coroutine(IEnumerator coroutin)
    {
        enumerator = coroutin;
        owenr = StartCoroutine(coroutin);
    }

    public void Stop()
    {
        StopCoroutine(enumerator.ToString());
        // Destroying the host object also ends any coroutine still running on it.
        Destroy(gameObject);
    }

    public static CoroutineHandler StartCoroutineEvent(IEnumerator coroutin, Transform parent)
    {
        CoroutineHandler ch = new GameObject("CoroutineHandler")
                    {
                        transform =
                        {
                            parent = parent
                        }
                    }.AddComponent<CoroutineHandler>();
        if (ch)
        {
            ch.Coroutine(coroutin);
        }
        return ch;
    }
}
