/*
 * Popup that shows a text and runs the callback given at open time once, when it is closed.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using lorveVel;

public class TestPopup : MonoBehaviour
{
    public Text textPopup;
    private Action callbackPopup = null;

    private void Start()
    {
    }

    private void Update()
    {
    }

    public void OpenPopup(string description, Action callback = null)
    {
        gameObject.SetActive(true);

        // Opening again before closing replaces the stored callback, so only the latest one runs.
        callbackPopup = callback;

        if (textPopup != null)
        {
            textPopup.text = description;
        }
    }

    public void OnClickButtonClose()
    {
        if (callbackPopup != null)
        {
            callbackPopup();
            // Clearing the callback keeps a second close from running it again.
            callbackPopup = null;
        }

        gameObject.SetActive(false);
    }
}
