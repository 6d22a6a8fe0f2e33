/*
 * Base class for one area of the station menu. Open activates the area, fires its animator's SHOW
 * trigger, plays the panel sound and disables the area's navigation button. Close fires HIDE and
 * re-enables the button. StationUI decides which area is open and when these are called.
 */
using UnityEngine;
using UnityEngine.UI;

public class StationScreen : MonoBehaviour
{
    [Tooltip("The display name of this station area")]
    public string areaName;

    public Button navButton;

    private Animator animator;

    /// <summary>
    /// The object must carry an Animator; Open and Close use it without checks.
    /// </summary>
    private void Awake()
    {
        animator = GetComponent<Animator>();
    }

    public void Open()
    {
        if (!gameObject.activeSelf)
        {
            gameObject.SetActive(true);
        }

        animator.SetTrigger("SHOW");
        Debug.Log("Calling show on " + animator);
        // Disabling the button while the area is open keeps it from being opened again; Close
        // restores it.
        navButton.interactable = false;
        SoundManager.PlayUI(UISound.PANEL_OPEN);
    }

    public void Close ()
    {
        // Leaves the object active; hiding is left to the HIDE animation.
        animator.SetTrigger("HIDE");
        navButton.interactable = true;
    }

    public void CloseComplete()
    {
    }
}
