/*
 * Runs a modal panel for a planet survey encounter. Setting Anomaly loads its survey: the text, an
 * image sent to the material, and one button per available choice, cloned from a hidden prototype.
 * Show pauses the game and switches the context to a modal dialog. Choose applies the result's
 * commodities to the player's ship, stores the anomaly's next survey index and shows the result
 * text. Close unpauses and starts the hide animation, whose CloseComplete event deactivates the
 * panel, restores the in-game context and invokes OnPanelClose.
 */
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class SurveyPanel : MonoBehaviour
{
    public TextMeshProUGUI title;
    public Image image;
    public TextMeshProUGUI description;
    public RectTransform choiceArea;
    public SurveyButton buttonPrototype;
    public RectTransform commodityArea;
    public SurveyCommodity commodityPrototype;
    /// <summary>
    /// Invoked from CloseComplete once the hide animation ends; it may be null.
    /// </summary>
    public Action OnPanelClose;
    public Button returnButton;
    public CanvasFader backFader;

    private CanvasGroup canvasGroup;
    private Animator animator;
    private PlanetAnomaly _anomaly;
    private PlanetSurvey _survey;

    /// <summary>
    /// Anomaly must be set before Choose runs, because Choose passes it to AnomalyManager.
    /// </summary>
    public PlanetAnomaly Anomaly
    {
        get => _anomaly;
        set
        {
            _anomaly = value;
            Survey = value.SurveyEncounter;
        }
    }

    private PlanetSurvey Survey
    {
        set
        {
            _survey = value;
            title.text = value.name;
            description.text = value.description;
            // Without an image, the material keeps the texture it had before.
            if (value.image)
            {
                image.material.SetTexture("_SourceImage", value.image.texture);
            }
            
            // Remove all choices except for the prototype
            foreach (Transform t in choiceArea)
            {
                // The prototype stays as a hidden child so it can be cloned again. Destroy is
                // deferred to the end of the frame, so the old buttons still exist while the new
                // ones are added.
                if (t.gameObject != buttonPrototype.gameObject)
                {
                    Destroy(t.gameObject);
                }
            }
            // The commodity area stays hidden until a result is chosen.
            commodityArea.gameObject.SetActive(false);
            
            // Generate branch choices from survey
            int option = 0;
            if (value.choices.Count > 0)
            {
                foreach (var choice in value.choices)
                {
                    // Only available choices get a button. The option variable counts them, and
                    // the first button created receives UI selection.
                    if (choice.IsAvailable)
                    {
                        var button = Instantiate(buttonPrototype);
                        button.transform.SetParent(choiceArea, false);
                        button.Choice = choice;
                        button.gameObject.SetActive(true);
                        if (option == 0)
                        {
                            button.GetComponent<Selectable>().Select();
                        }
                    
                        option++;
                    }
                }
            }

            // Choose hides the choice area, so it is shown again here when there is at least one
            // button; with none, it keeps its earlier state.
            if (option > 0)
            {
                choiceArea.gameObject.SetActive(true);
            }
            
            // With no available choice the return button is the only way out, so it is forced on.
            // Its Select runs after the first choice's Select, so it takes the selection whenever
            // both happen.
            if (option == 0 || value.includeReturn)
            {
                returnButton.gameObject.SetActive(true);
                returnButton.Select();
            }
            else
            {
                returnButton.gameObject.SetActive(false);
            }

            if (value.skipToResult)
            {
                // Uses choices[0] whether or not it is available, and it runs Choose before Show
                // is called.
                if (value.choices.Count == 1)
                {
                    Choose(value.choices[0]);
                    
                }
                else
                {
                    Debug.LogWarning("Skip to Result should only be set with exactly 1 choice");
                }
            }
        }
    }


    private void Awake()
    {
        animator = GetComponent<Animator>();
        canvasGroup = GetComponent<CanvasGroup>();
        
        // By default start not shown
        gameObject.SetActive(false);
        // The prototype is kept inactive, so each clone is activated explicitly after it is
        // configured.
        buttonPrototype.gameObject.SetActive(false);
    }

    private void Update()
    {
        // Passes unscaled time to the shader each frame, so its timing doesn't depend on the time
        // scale.
        image.material.SetFloat("_UnscaledTime", Time.unscaledTime);
    }

    public void Show()
    {
        // Opens only from the IN_GAME context; otherwise it logs a warning and changes nothing.
        if (GameManager.Context != GameManager.GameContext.IN_GAME)
        {
            Debug.LogWarning("Can't start survey unless in game");
            return;
        }
        canvasGroup.alpha = 1f;
        gameObject.SetActive(true);

        // Stop time and change context
        GameManager.IsPaused = true;
        GameManager.Context = GameManager.GameContext.MODAL_DIALOG;
        
        // Fade in Animation
        SoundManager.PlayUI(UISound.OPEN_SURVEY);
        animator.SetTrigger("SHOW");
        backFader.Visible = true;
    }

    public void Choose(SurveyChoice choice)
    {
        SurveyResult result = choice.result;
        var commodities = result.GetCommodities();
        ShowCommodities(commodities);
        foreach (var cq in commodities)
        {
            // Each commodity is both listed and applied, with its signed quantity passed straight
            // to Adjust.
            Player.PlayerShip.Commodities.Adjust(cq.commodity, cq.quantity);
        }
        
        // Stores which survey this anomaly offers next.
        AnomalyManager.SetSurveyIndex(Anomaly, choice.result.nextSurveyIndex);
        
        // Set Text
        description.text = result.resultDescription;
        
        // Remove buttons from choice area
        choiceArea.gameObject.SetActive(false);
        
        // Turn on return button
        returnButton.gameObject.SetActive(true);
        returnButton.Select();
    }

    public void Close()
    {
        // This unpauses at once, but the context stays MODAL_DIALOG until CloseComplete runs at
        // the end of the HIDE animation.
        animator.SetTrigger("HIDE");
        SoundManager.PlayUI(UISound.CLOSE_SURVEY);
        GameManager.IsPaused = false;
        backFader.Visible = false;
    }

    // Animation Event
    public void CloseComplete()
    {
        gameObject.SetActive(false);
        GameManager.Context = GameManager.GameContext.IN_GAME;

        if (OnPanelClose != null)
        {
            OnPanelClose();
        }
    }

    /// <summary>
    /// Rebuilds the commodity list from the prototype, which is kept but hidden. An empty list
    /// hides the whole area instead.
    /// </summary>
    private void ShowCommodities(List<CommodityQuantity> commodities)
    {
        if (commodities.Count > 0)
        {
            commodityArea.gameObject.SetActive(true);
            
            // Remove all commodities except for the prototype
            foreach (Transform t in commodityArea)
            {
                if (t.gameObject != commodityPrototype.gameObject)
                {
                    Destroy(t.gameObject);
                }
                else
                {
                    t.gameObject.SetActive(false);
                }
            }
            
            // Create an entry for each commodity
            foreach (var cq in commodities)
            {
                var com = Instantiate(commodityPrototype);
                com.gameObject.SetActive(true);
                com.Quantity = cq;
                
                // With worldPositionStays set to false, the clone keeps its local position,
                // rotation and scale relative to the new parent.
                com.transform.SetParent(commodityArea, false);
            }
        }
        else
        {
            Debug.Log("No commodities");
            commodityArea.gameObject.SetActive(false);
        }
    }
}
