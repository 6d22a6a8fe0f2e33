/*
 * Runs the station menu and parks the player ship while it is open. OpenStation switches the game
 * into the station context, shows the panel, and saves the ship's scale, pose and rigidbody
 * constraints on a temporary proxy object. It then moves the ship onto the shipbuilder, freezes it
 * and hands it to the shipyard screen. CloseStation restores the ship from the proxy, returns to
 * in-game context and destroys the proxy. Areas are switched through CurrentArea, which closes the
 * old area and opens the new one after a real-time delay.
 */
using System.Collections;
using System.Collections.Generic;
using TMPro;
using UnityEngine;

public class StationUI : MonoBehaviour 
{
    public TextMeshProUGUI areaTitle;
    public RectTransform panel;
    public StationScreen defaultArea;

    public StationScreen command;
    public ResearchScreen research;
    public ShipyardScreen shipyard;

    /// <summary>
    /// Area currently open or opening; null when none is.
    /// </summary>
    private StationScreen _currentArea;
    private Animator animator;
    /// <summary>
    /// Temporary object holding the ship's pose and constraints while the station is open.
    /// </summary>
    private GameObject playerLastPosition;
    /// <summary>
    /// Ship scale before opening, restored on close.
    /// </summary>
    private float playerShipScale;

    /// <summary>
    /// Same value is a no-op. Otherwise the title is cleared; if an area was open it is closed and
    /// the new one opens after 0.4 seconds, giving its HIDE animation time. With no area open the
    /// new one opens at once.
    /// </summary>
    public StationScreen CurrentArea
    {
        get
        {
            return _currentArea;
        }

        set
        {
            if (value == _currentArea)
            {
                return;
            } else
            {
                areaTitle.text = string.Empty;
                if (_currentArea != null)
                {
                    _currentArea.Close();
                    _currentArea = value;
                    if (_currentArea != null)
                    {
                        StartCoroutine(DelayedAreaOpen(_currentArea, 0.4f));
                    }
                }
                else
                {
                    _currentArea = value;
                    if (_currentArea != null)
                    {
                        StartCoroutine(DelayedAreaOpen(_currentArea, 0f));
                    }
                }
            }
        }
    }

    private void Awake()
    {
        animator = GetComponent<Animator>();
        areaTitle.text = string.Empty;
    }

    /// <summary>
    /// Context, grid, panel, sound and animation are switched even when there is no player ship;
    /// only the ship parking below is skipped.
    /// </summary>
    public void OpenStation()
    {
        Debug.Log("opening station");
        GameManager.Context = GameManager.GameContext.STATION;
        Shipbuilder.IsGridActive = true;
        panel.gameObject.SetActive(true);
        SoundManager.PlayUI(UISound.OPEN_STATION);
        animator.SetTrigger("SHOW");
        if (Player.PlayerShip == null)
        {
            Debug.LogError("Player has no ship");
            return;
        }

        playerShipScale = Player.PlayerShip.Scale;
        // The ship is shown at scale 1 in the shipyard.
        Player.PlayerShip.Scale = 1;

        playerLastPosition = new GameObject();
        playerLastPosition.name = "Player Station Proxy";
        playerLastPosition.transform.position = Player.PlayerShip.transform.position;
        playerLastPosition.transform.rotation = Player.PlayerShip.transform.rotation;

        // This rigidbody only carries the ship's constraints so CloseStation can restore them.
        Rigidbody rb = playerLastPosition.AddComponent<Rigidbody>();
        rb.constraints = Player.PlayerShip.Rigid.constraints;
        rb.useGravity = false;

        Player.PlayerShip.transform.position = Manager<Shipbuilder>.Instance.transform.position;
        Player.PlayerShip.transform.rotation = Manager<Shipbuilder>.Instance.transform.rotation;
        // Freezing all axes keeps the ship still on the build grid.
        Player.PlayerShip.Rigid.constraints = RigidbodyConstraints.FreezeAll;
        shipyard.Ship = Player.PlayerShip;
    } 

    public void CloseStation()
    {
        Debug.Log("Closing station");
        SoundManager.PlayUI(UISound.CLOSE_STATION);
        Shipbuilder.IsGridActive = false;
        animator.SetTrigger("HIDE");
        if (CurrentArea != null)
        {
            // Clearing the area closes it through the CurrentArea setter.
            CurrentArea = null;
        }
        // Depends on OpenStation having made the proxy, which it does only with a ship.
        if (Player.PlayerShip != null)
        {
            Player.PlayerShip.Scale = playerShipScale;
            Player.PlayerShip.transform.position = playerLastPosition.transform.position;
            Player.PlayerShip.transform.rotation = playerLastPosition.transform.rotation;
            Player.PlayerShip.Rigid.constraints = playerLastPosition.GetComponent<Rigidbody>().constraints;
        }

        // The proxy is destroyed after the ship has read its pose back.
        GameManager.Context = GameManager.GameContext.IN_GAME;
        Destroy(playerLastPosition);
    }

    public void OpenCommand() {
        CurrentArea = command;
    }

    public void OpenResearch() {
        CurrentArea = research;
    }

    public void OpenShipyard()
    {
        CurrentArea = shipyard;
    }

    /// <summary>
    /// Hides the whole panel; OpenStation activates it again.
    /// </summary>
    public void OnCloseComplete()
    {
        panel.gameObject.SetActive(false);
    }

    /// <summary>
    /// Opens the default area, if one is set, once the station has opened.
    /// </summary>
    public void OnOpenComplete()
    {
        if (defaultArea != null)
        {
            CurrentArea = defaultArea;
        }
    }

    /// <summary>
    /// Activates the area straight away, then waits in unscaled real time so the delay also runs
    /// when game time is paused.
    /// </summary>
    IEnumerator DelayedAreaOpen(StationScreen area, float delay)
    {
        area.gameObject.SetActive(true);
        float start = Time.realtimeSinceStartup;
        while (Time.realtimeSinceStartup < start + delay)
        {
            yield return null;
        }
        // A later switch has closed this area before it opened.
        if (area != _currentArea)
        {
            // Only the area still current gets its title shown and its Open called.
            yield break;
        }
        areaTitle.text = area.areaName;
        area.Open();
    }
}
