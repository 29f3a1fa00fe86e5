/*
 * Writes a given value straight into the assigned UI Slider.
 */
using UnityEngine;
using UnityEngine.UI;

public class TekiHpSliderScript : MonoBehaviour
{
    public Slider HpSlider; // Sliderコンポーネント

    public void SetHpSlider(float tf)
    {
        HpSlider.value = tf;
    }
}
