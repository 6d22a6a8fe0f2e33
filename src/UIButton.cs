/*
 * Plays the UI hover sound whenever the pointer enters this object's UI element.
 */
using UnityEngine;
using UnityEngine.EventSystems;

public class UIButton : MonoBehaviour, IPointerEnterHandler
{
    public void OnPointerEnter(PointerEventData eventData)
    {
        SoundManager.PlayUI(UISound.BUTTON_HOVER);
    }
}
