/*
 * Shows one crew message at a time on a panel that fades in while a message is set and fades out
 * once it is cleared. Setting CurrentMessage fills the title, text, optional extra line and
 * portrait, and restarts a real-time timer. Update clears the message when the timer passes the
 * message's duration; clearing only drops the reference, so the old text stays visible while the
 * panel fades out. ReportDiscovery and HandleMessage build messages with the science officer
 * portrait, and Dismiss allows an early clear.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plain data for one crew message; duration is in seconds, and a null extra hides the extra line
/// when the message is shown.
/// </summary>
[System.Serializable]
public class CrewMessage 
{
    public string title;
    public string text;
    public string extra;

    public Sprite image;
    public float duration;

    public CrewMessage(string title, string text, Sprite image, float duration = 8.0f, string extra = null)
    {
        this.title = title;
        this.text = text;
        this.image = image;
        this.duration = duration;
        this.extra = extra;
    }
}

public class CrewMessageDisplay : MonoBehaviour
{
    public Image crewImage;
    public TextMeshProUGUI messageTitle;
    public TextMeshProUGUI messageText;
    public TextMeshProUGUI messageExtra;
    public Sprite scienceOfficer;

    /// <summary>
    /// Message being shown, or null when the panel should fade out.
    /// </summary>
    private CrewMessage _currentMessage;
    private CanvasGroup canvasGroup;
    /// <summary>
    /// Seconds of unscaled time since the current message was set.
    /// </summary>
    private float timer;

    /// <summary>
    /// Write-only; setting null skips the UI update, so the last message's text stays on screen
    /// while the panel fades out.
    /// </summary>
    public CrewMessage CurrentMessage
    {
        set
        {
            _currentMessage = value;
            if (_currentMessage != null)
            {
                messageTitle.text = _currentMessage.title;
                messageText.text = _currentMessage.text;
                // Only null hides the extra line; an empty string leaves it active but blank,
                // which is what HandleMessage's default produces.
                if (_currentMessage.extra != null)
                {
                    messageExtra.text = _currentMessage.extra;
                    messageExtra.gameObject.SetActive(true);
                } else
                {
                    messageExtra.text = string.Empty;
                    messageExtra.gameObject.SetActive(false);
                }
                crewImage.sprite = _currentMessage.image;
                timer = 0;
            }
        }
    }

    private void Awake()
    {
        // The panel starts fully transparent and fades in from Update once a message arrives.
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0f;
    }

    private void Update()
    {
        if (_currentMessage != null)
        {
            // The message stays up until the timer passes its duration, counted in real time, so
            // pausing time does not hold it on screen.
            if (timer > _currentMessage.duration)
            {
                CurrentMessage = null;
            } else
            {
                timer += Time.unscaledDeltaTime;
            }
            
            // Alpha moves by one unit per second of scaled time, so a full fade takes about a
            // second.
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, 1, Time.deltaTime);
        }
        else
        {
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, 0, Time.deltaTime);
        }
    }

    public void ReportDiscovery(Discovery discovery)
    {
        // display time equals a 5 second base plus a minor amount based on the length of the discovery
        float time = 5f + discovery.description.Length * 0.033f;
        // For example, a 300-character description gives 5 + 300 × 0.033 = 14.9 seconds on screen.
        string extra = "+" + discovery.researchPoints + " Research Points";
        CurrentMessage = new CrewMessage("Discovery: " + discovery.discoveryName, discovery.description, scienceOfficer, time, extra);
    }

    /// <summary>
    /// Any message replaces the one currently shown and restarts its timer.
    /// </summary>
    public void HandleMessage(string title, string text, string extra = "", float duration = 8.0f)
    {
        CurrentMessage = new CrewMessage(title, text, scienceOfficer, duration, extra);
    }

    public void Dismiss()
    {
        // Ignores dismissals during the first half second of real time after a message is set.
        if (_currentMessage != null && timer > 0.5f)
        {
            CurrentMessage = null;
        }
    }

}
