/*
 * Shows one commodity change with its sprite, its signed amount and a colour for gain or loss.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SurveyCommodity : MonoBehaviour
{
    public Image icon;
    public TextMeshProUGUI text;
    public Color positive;
    public Color negative;

    public CommodityQuantity Quantity
    {
        set
        {
            icon.sprite = UIManager.GetCommoditySprite(value.commodity);
            var s = string.Empty;
            // A gain gets a leading plus sign, for example "+3 " followed by the commodity name,
            // and the positive colour.
            if (value.quantity > 0)
            {
                s += "+" + value.quantity + " " + value.commodity.ToString();
                text.color = positive;
            }

            // A negative quantity supplies its own minus sign. A zero quantity leaves the text
            // empty and keeps the previous colour.
            if (value.quantity < 0)
            {
                s += value.quantity + " " + value.commodity.ToString();
                text.color = negative;
            }

            text.text = s;
        }

    }


}
