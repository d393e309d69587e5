using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Thin wrapper for an HP box's health slider; the value uses the slider's own range.
/// </summary>
public class HPBoxBarUI : MonoBehaviour
{
    public Slider slider;
    public void SetValue(float f)
    {
        slider.value = f;
    }
}
