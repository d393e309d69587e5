// Stand-in for EasyTouch Controls' ETCButton (global namespace), not its code: the host presses and releases it (Press/Release); onDown on the press, onPressed every frame while held, onUp on the release.
using System;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public class ETCButton : MonoBehaviour
{
    [Serializable] public class OnDownHandler : UnityEvent { }
    [Serializable] public class OnPressedHandler : UnityEvent { }
    [Serializable] public class OnUPHandler : UnityEvent { }

    public OnDownHandler onDown = new OnDownHandler();
    public OnPressedHandler onPressed = new OnPressedHandler();
    public OnUPHandler onUp = new OnUPHandler();

    [SerializeField] bool _visible = true;

    // Hiding the button hides its image, so touches no longer reach it.
    public bool visible
    {
        get { return _visible; }
        set
        {
            _visible = value;
            Image image = GetComponent<Image>();
            if (image != null) image.enabled = value;
        }
    }

    public bool isOnPress { get; private set; }

    // Host: a finger goes down on the button (nothing happens when it is hidden or inactive).
    public void Press()
    {
        if (isOnPress || !_visible || !isActiveAndEnabled) return;
        isOnPress = true;
        onDown.Invoke();
    }

    // Host: the finger lifts.
    public void Release()
    {
        if (!isOnPress) return;
        isOnPress = false;
        onUp.Invoke();
    }

    void Update()
    {
        if (isOnPress) onPressed.Invoke();
    }
}
