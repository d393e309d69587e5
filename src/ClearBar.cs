/*
 * Shows capture progress as a slider that counts up by one, with a whole-number percentage label.
 */
using UnityEngine.UI;
using UnityEngine;

public class ClearBar : MonoBehaviour
{
    public Slider slider;
    public Text text;

    public void Init(int max)
    {
        slider.value = 0;
        
        slider.minValue = 0;        
        slider.maxValue = max;
        text.text = "0%";
    }

    // 점령 하나락 증가
    public void Add()
    {
        slider.value = slider.value + 1;
        // The percentage is truncated: with max 8, three Adds give 37.5, which is shown as 37%.
        text.text = ( (int) ((slider.value / slider.maxValue) * 100) ).ToString() + "%";
    }

}
