/*
 * Reveals a string one character at a time on a legacy Text or a TextMeshProUGUI on the same
 * object, using rich-text colour tags. Setting Text clears the display and restarts the timer.
 * Update works out how many characters are due and draws the typed part in the normal colour and
 * the next character in the caret colour. The rest is drawn nearly transparent, so untyped text
 * still takes up its space.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class Teletype : MonoBehaviour
{
    public float charactersPerSecond = 60f;
    public Color caretColor;
    
    private string _content;
    private Text text;
    private TextMeshProUGUI tmpText;
    private Color normalColor;

    private float timer;

    public string Text
    {
        get => _content;
        set
        {
            _content = value;
            if (text != null)
            {
                text.text = string.Empty;
            }

            if (tmpText != null)
            {
                tmpText.text = string.Empty;
            }

            timer = 0f;
        }
    }

    private void Awake()
    {
        // The legacy Text takes priority; TextMeshProUGUI is looked up only when there is no Text.
        text = GetComponent<Text>();
        if (text != null)
        {
            text.supportRichText = true;
            normalColor = text.color;
        }
        else
        {
            tmpText = GetComponent<TextMeshProUGUI>();
            normalColor = tmpText.color;
            tmpText.richText = true;
        }
    }

    private void Update()
    {
        if (string.IsNullOrEmpty(_content))
        {
            return;
        }
        // Uses unscaled time, so the text keeps typing while the game is paused.
        timer += Time.unscaledDeltaTime;
        // The cast truncates; for example, at 60 characters a second, 0.5 s gives 30 characters.
        var numChars = (int) (timer * charactersPerSecond);

        var typedText = _content;
        // Once numChars reaches the length, the whole string is shown without tags, yet it is
        // still reassigned every frame.
        if (numChars < _content.Length)
        {
            typedText = "<color=#" + ColorUtility.ToHtmlStringRGBA(normalColor) + ">" + _content.Substring(0, numChars) + "</color>";
        }

        var caret = string.Empty;
        if (numChars < _content.Length)
        {
            caret = "<color=#" + ColorUtility.ToHtmlStringRGBA(caretColor) + ">" + _content.Substring(numChars, 1) + "</color>";
        }

        var grayText = string.Empty;
        if (numChars + 1 < _content.Length)
        {
            // The hex colour has an alpha byte of 01, so the rest of the string is nearly
            // invisible.
            grayText = "<color=#00000001>" + _content.Substring(numChars + 1) + "</color>";
        }

        if (text != null)
        {
            text.text = typedText + caret + grayText;
        }

        if (tmpText != null)
        {
            tmpText.text = typedText + caret + grayText;
        }
    }
}
