/*
 * Sets an Image's fill amount every frame from value / maxValue, and shows an empty bar when
 * maxValue is zero or negative.
 */
using UnityEngine;
using UnityEngine.UI;

public class StatusBar : MonoBehaviour
{
    public Image fill;
    public float value;
    public float maxValue;
    
    public Color Color
    {
        get => fill.color;
        set => fill.color = value;
    }

    private void Update()
    {
        var ratio = 0f;
        if (maxValue > 0f)
        {
            ratio = value / maxValue;
        }

        fill.fillAmount = ratio;
    }
}
