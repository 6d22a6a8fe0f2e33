/*
 * Edge-of-screen indicator for one EdgedarTarget. Each frame it asks its Edgedar to position it,
 * eases its colour toward the target's, turns its arrow to point from the canvas centre toward
 * itself, and shows the integer distance from the player. Its canvas group fades toward half
 * opacity while Visible and to zero otherwise. Once the target or Edgedar is gone or the target is
 * inactive, it fades out and destroys itself.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class EdgedarIcon : MonoBehaviour
{
    public Image directional;
    public Image icon;
    public TextMeshProUGUI topText;
    public TextMeshProUGUI bottomText;
    public EdgedarTarget target;

    /// <summary>
    /// Assigned by Edgedar.RegisterEdgedarTarget when the icon is created.
    /// </summary>
    [System.NonSerialized]
    public Edgedar edgedar;

    /// <summary>
    /// Both flags are rewritten by Edgedar.PositionIcon every frame.
    /// </summary>
    [System.NonSerialized]
    public bool offscreen;
    [System.NonSerialized]
    public bool nearscreen;


    private RectTransform rectTrans;
    private CanvasGroup canvasGroup;
    private RectTransform directionalRect;

    private Color currentColor;

    /// <summary>
    /// Set by Edgedar.PositionIcon each frame, and forced false here when the target is missing.
    /// </summary>
    public bool Visible { get; set; }

    public RectTransform RectTransform
    {
        get { return rectTrans; }
    }

    /// <summary>
    /// Starts at black and transparent, so a new icon fades and tints in rather than popping.
    /// </summary>
    protected virtual void Start()
    {
        rectTrans = GetComponent<RectTransform>();
        canvasGroup = GetComponent<CanvasGroup>();
        directionalRect = directional.GetComponent<RectTransform>();
        currentColor = Color.black;
        canvasGroup.alpha = 0;
    }

    protected virtual void Update()
    {
        // Placeholder; it is only displayed when Visible, which the branch setting it always
        // leaves false.
        float distance = 9999;
        if (edgedar == null || target == null || !target.gameObject.activeInHierarchy)
        {
            Visible = false;
            // Destroys the icon only after the fade-out has reached zero, so it never vanishes
            // abruptly.
            if (canvasGroup.alpha == 0)
            {
                Destroy(gameObject);
            }

        } else
        {
            edgedar.PositionIcon(this);
            distance = Vector3.Distance(target.transform.position, Player.PlayerPosition);

            // Closes 20% of the remaining colour gap each frame.
            if (currentColor != target.iconColor)
            {
                currentColor = Color.Lerp(currentColor, target.iconColor, 0.2f);
                icon.color = currentColor;
                directional.color = currentColor;
            }

            // The icon's position is relative to the canvas centre, so this angle points the arrow
            // outward toward the target's side of the screen.
            float angle = Mathf.Atan2(rectTrans.anchoredPosition.y, rectTrans.anchoredPosition.x) * Mathf.Rad2Deg;

            directionalRect.eulerAngles = new Vector3(0, 0, angle);
        }

        float targetAlpha = 1;
        if (!Visible)
        {
            targetAlpha = 0;
        } else
        {
            // Shown icons are capped at half opacity, and the text shows distance from the player
            // ship, not from the camera.
            targetAlpha = 0.5f;
            topText.text = ((int)distance).ToString();
            bottomText.text = ((int)distance).ToString();
            
        }
        // Fades at two units per second, so a full fade takes half a second.
        canvasGroup.alpha = Mathf.MoveTowards(canvasGroup.alpha, targetAlpha, Time.deltaTime * 2);
        
    }
}
