/*
 * Fades a CanvasGroup's alpha toward either peakAlpha or zero, depending on Visible. Visible only
 * sets the target. Update moves currentAlpha toward it at a fixed rate in unscaled time and then
 * writes the result to the CanvasGroup. Making the object visible turns it on right away. Fading
 * out turns it off only once alpha reaches zero, and only when disableOnFade is set.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(CanvasGroup))]
public class CanvasFader : MonoBehaviour
{
    private CanvasGroup canvasGroup;

    /// <summary>
    /// The buffered output alpha, kept in the range 0 to peakAlpha by Update.
    /// </summary>
    private float currentAlpha;
    /// <summary>
    /// Time in seconds for a change of 1.0 in alpha, not the time to reach peakAlpha. With
    /// peakAlpha 0.5 and transitionTime 1, a full fade takes 0.5 seconds.
    /// </summary>
    public float transitionTime = 1;
    public float peakAlpha = 1;

    private bool _visible;

    /// <summary>
    /// If true, CanvasFader will be visible - false otherwise.
    /// </summary>
    public bool Visible
    {
        get
        {
            return _visible;
        }
        set
        {
            _visible = value;

            // Only true re-enables the object, because Update cannot run on an inactive
            // GameObject. False leaves it active so that Update can fade it out and then disable
            // it.
            if (_visible)
            {
                gameObject.SetActive(true);
            }
        }
    }

    /// <summary>
    /// The alpha of the UI element. This is the output, not the target - Visible controls the target, and Alpha is
    /// buffered.
    /// </summary>
    public float Alpha
    {
        get
        {
            return currentAlpha;
        }
        set
        {
            // Setting alpha directly jumps the fade. Update still moves on from this value toward
            // the Visible target on the next frame.
            currentAlpha = value;
            canvasGroup.alpha = value;
        }
    }

    public bool startVisible = true;
    public bool disableOnFade = true;

    private void Awake()
    {
        canvasGroup = GetComponent<CanvasGroup>();

        if (canvasGroup == null)
        {
            Debug.Log(this + " requires CanvasGroup");
            enabled = false;
        }

        // Guards the 1 / transitionTime division in Update. A value of 0.001 makes the change
        // almost instant, at 1000 alpha per second.
        if (transitionTime <= 0)
        {
            transitionTime = 0.001f;
        }

        if (startVisible)
        {
            _visible = true;
            gameObject.SetActive(true);
            canvasGroup.alpha = peakAlpha;
            currentAlpha = peakAlpha;
        }
        else
        {
            // If Visible was already set true before Awake ran, alpha is left as it is so that
            // Update fades in from there.
            if (!_visible)
            {
                canvasGroup.alpha = 0;
                currentAlpha = 0;
            }
        }
    }

    private void Update()
    {
        if (Visible)
        {
            if (currentAlpha < peakAlpha)
            {
                // Uses unscaled time, so fades still run while Time.timeScale is 0. Example: with
                // transitionTime 0.5 and a 0.02 second frame, alpha rises by 0.04.
                currentAlpha += ((1 / transitionTime) * Time.unscaledDeltaTime);
            }
            else
            {
                currentAlpha = peakAlpha;
            }
        }
        else
        {
            if (currentAlpha > 0)
            {
                currentAlpha -= ((1 / transitionTime) * Time.unscaledDeltaTime);
            }
            else
            {
                currentAlpha = 0;
                // Deactivation happens on the frame after alpha first reaches zero, when this
                // branch sees currentAlpha <= 0.
                if (disableOnFade)
                {
                    gameObject.SetActive(false);
                }
            }
        }

        // Removes any overshoot from the last step. For example, 0.98 + 0.04 becomes 1.0 when
        // peakAlpha is 1.
        currentAlpha = Mathf.Clamp(currentAlpha, 0, peakAlpha);

        canvasGroup.alpha = currentAlpha;
    }
}
