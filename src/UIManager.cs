/*
 * Acts as a singleton that holds the main UI pieces and offers static helpers, reached through
 * Instance. These toggle the HUD and edgedar, look up commodity sprites and show a tutorial
 * overlay. Update fades the overlay out once it has been up for more than a second and a mouse
 * click or key press has been seen.
 */
using System.Collections.Generic;
using UnityEngine;

public class UIManager : Manager<UIManager>
{
    public StationUI stationScreen;
    public Edgedar edgedar;
    public Canvas hud;
    public CrewMessageDisplay crewMessages;
    public InteractionPrompt interactionPrompt;
    public SurveyPanel surveyPanel;
    public CanvasGroup tutorialScreen;
    public bool showTutorial;
    public Dictionary<Commodity, Sprite> commodityImages;

    private float tutorialTimer;
    private bool inputDetected;

    /// <summary>
    /// It is static, so its value is kept apart from any instance. The ShowHUD setter also pushes
    /// it to the HUD canvas and the edgedar.
    /// </summary>
    private static bool showHUD = true;

    public static bool ShowEdgedar
    {
        set { Instance.edgedar.Fader.Visible = value; }
    }
    
    public static bool ShowHUD
    {
        get { return showHUD; }
        set
        {
            showHUD = value;
            Instance.hud.gameObject.SetActive(showHUD);
            Instance.edgedar.Fader.Visible = value;
        }
    }

    public static void ShowTutorial()
    {
        Instance.tutorialScreen.gameObject.SetActive(true);
        Instance.tutorialScreen.alpha = 1f;

        Instance.tutorialTimer = 0f;
        Instance.inputDetected = false;
    }
    
    /// <summary>
    /// Returns null when no sprite is mapped for the commodity.
    /// </summary>
    public static Sprite GetCommoditySprite(Commodity commodity)
    {
        Sprite s = null;
        Instance.commodityImages.TryGetValue(commodity, out s);
        return s;
    }
    
    void Awake()
    {
        // This is a small hack to make sure that the station screen comes up hidden, but when it first calls CloseScreen
        // it finds it in an enabled state
        if(stationScreen != null && !stationScreen.gameObject.activeSelf)
            stationScreen.gameObject.SetActive(true);
    }

    private void Start()
    {
        if (showTutorial)
        {
            ShowTutorial();
        }
    }

    /// <summary>
    /// The timer and the input flag run even when no tutorial is shown. ShowTutorial resets both,
    /// so the wait counts from when the tutorial appears. A press during the first second is
    /// remembered, and the fade starts at the 1 s mark.
    /// </summary>
    private void Update()
    {
        tutorialTimer += Time.unscaledDeltaTime;
        if (Input.GetMouseButtonDown(0) || Input.anyKey)
        {
            inputDetected = true;
        }

        if (tutorialTimer > 1f && inputDetected)
        {
            // Alpha falls by one unit per unscaled second, so a full overlay fades in one second;
            // the object stays active at zero alpha.
            tutorialScreen.alpha = Mathf.MoveTowards(tutorialScreen.alpha, 0f, Time.unscaledDeltaTime);
        }
    }

    public override void Init()
    {
    }
    
}
