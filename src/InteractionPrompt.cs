/*
 * Fades an interaction prompt in or out at one unit of alpha per second according to a write-only
 * shown flag, and sets its summary and prompt text.
 */
using UnityEngine;
using TMPro;

public class InteractionPrompt : MonoBehaviour
{
    public TextMeshProUGUI summaryText;
    public TextMeshProUGUI promptText;

    private CanvasGroup canvasGroup;
    private bool _shown;

    /// <summary>
    /// Write-only; Update reads the backing field each frame to pick the fade direction.
    /// </summary>
    public bool IsShown
    {
        set
        {
            _shown = value;
        }
    }

    private void Start()
    {
        // Replaces any summaryText assigned in the inspector with the first TextMeshPro found on
        // this object or its children.
        summaryText = GetComponentInChildren<TextMeshProUGUI>();
        canvasGroup = GetComponent<CanvasGroup>();
        canvasGroup.alpha = 0;
    }

    private void Update()
    {
        if (_shown)
        {
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, 1f, Time.deltaTime);
        }
        else
        {
            canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, 0f, Time.deltaTime);
        }
    }

    /// <summary>
    /// The prompt defaults to empty, which clears any earlier prompt line.
    /// </summary>
    public void SetText(string summary, string prompt = "")
    {
        summaryText.text = summary;
        promptText.text = prompt;
    }
}
