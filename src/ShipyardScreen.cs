/*
 * Station screen for editing the player ship on a grid seen through a camera texture. Each frame
 * it finds the grid cell under the mouse, highlights it, and moves the shipbuilder's light to
 * follow the mouse. A click selects the module in that cell, or builds the current build selection
 * there when the cell is empty. Delete removes the selected module together with any orphans the
 * shipbuilder then finds, and debug builds can rotate the selection. Ship must be set before
 * clicks or deletes arrive; StationUI.OpenStation does this.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ShipyardScreen : StationScreen 
{
    [Tooltip("Camera texture displaying the ship grid")]
    public CameraTexture cameraTexture;
    public ShipGrid shipGrid;
    public Color normalOutline;
    public Color hoverOutline;
    public Color hoverGlow;

    public ModuleSelection moduleSelectionPrefab;
    public RectTransform moduleListContainer;

    /// <summary>
    /// The ship being edited; set by StationUI when the station opens.
    /// </summary>
    private Ship _ship;
    private ShipGridCell _mouseCell;
    /// <summary>
    /// Module last clicked or built, and the target of Delete and rotation keys.
    /// </summary>
    private ShipModule _selectedShipModule;
    /// <summary>
    /// Module chosen in the list; only its name is passed to Shipbuilder.BuildModule.
    /// </summary>
    private ShipModule _buildSelection;

    public Ship Ship
    {
        get
        {
            return _ship;
        }
        set
        {
            _ship = value;
        }

    }

    /// <summary>
    /// Logs only when the value actually changes.
    /// </summary>
    public ShipModule BuildSelection 
    { 
        get 
        { 
            return _buildSelection;
        } 
        set
        {
            if (value != _buildSelection)
            {
                _buildSelection = value;
                Debug.Log("Build selection is " + value);
            }
    
        }
    }

    private ShipModule SelectedShipModule
    {
        get
        {
            return _selectedShipModule;
        }
        set
        {
            _selectedShipModule = value;
        }
    }

    /// <summary>
    /// On change, the old cell fades back to the normal outline and a black glow over 0.2 seconds,
    /// and the new cell fades to the hover colours.
    /// </summary>
    private ShipGridCell MouseCell
    {
        get
        {
            return _mouseCell;
        }

        set
        {
            if (_mouseCell != value)
            {
                if (_mouseCell != null)
                {
                    _mouseCell.outline.SetColor(normalOutline, 0.2f);
                    _mouseCell.glow.SetColor(Color.black, 0.2f);
                }
                
                if (value != null)
                {
                    value.outline.SetColor(hoverOutline, 0.2f);
                    value.glow.SetColor(hoverGlow, 0.2f);
                }

                _mouseCell = value;
            }
        }
    }

    /// <summary>
    /// Clicking an occupied cell only selects its module; the build selection is placed only in an
    /// empty cell, becomes the new selection, and the ship's build and health are refreshed.
    /// </summary>
    public void OnClick()
    {
        if (MouseCell == null)
        {
            return;
        }

        SelectedShipModule = Ship.GetModuleAt(MouseCell.Coordinates);

        if (SelectedShipModule == null && BuildSelection != null)
        {
            ShipModule buildTarget = Shipbuilder.BuildModule(Ship, BuildSelection.name, MouseCell.Coordinates);
            SelectedShipModule = buildTarget;
            Ship.RefreshBuild();
            Ship.RefreshTotalHealth();
        }
    }

    /// <summary>
    /// Sets every cell's colours instantly with zero duration; glow starts clear, while hover-off
    /// fades glow to black.
    /// </summary>
    private void Start()
    {
        foreach (ShipGridCell cell in shipGrid.AllCells)
        {
            cell.outline.SetColor(normalOutline, 0);
            cell.glow.SetColor(Color.clear, 0);
        }
        
        PopulateModuleList();
        
    }

    private void Update()
    {
        // Each hit overwrites the result, so the last hit decides the cell, and it is null if that
        // hit has no ShipGridCell even when an earlier one had.
        RaycastHit[] hits = cameraTexture.MouseTargets;
        ShipGridCell mouseCell = null;
        foreach(RaycastHit hit in hits)
        {
            mouseCell = hit.collider.GetComponent<ShipGridCell>();
        }
        MouseCell = mouseCell;

        // The mouse's viewport position is turned into a world point and lifted to height 3 for
        // the light.
        Vector3 cellPos = cameraTexture.MousePosition;
        Vector3 cameraPos = cameraTexture.sourceCamera.ViewportToWorldPoint(cellPos);
        cameraPos.y = 3;

        Manager<Shipbuilder>.Instance.shipLight.transform.position = cameraPos;

        // handle ship deletion
        if (Input.GetKeyDown(KeyCode.Delete) && SelectedShipModule != null)
        {
            // Removes and returns the selected module first, then does the same for everything
            // FindOrphans reports, and refreshes the build once at the end.
            Debug.Log("Removing " + SelectedShipModule);
            Ship.RemoveModule(SelectedShipModule);
            Shipbuilder.ReturnModuleInstance(SelectedShipModule);
            SelectedShipModule = null;
            // find orphans
            ICollection<ShipModule> orphans = Shipbuilder.FindOrphans(Ship);
            foreach(ShipModule orphan in orphans)
            {
                Ship.RemoveModule(orphan);
                Shipbuilder.ReturnModuleInstance(orphan);
            }

            Ship.RefreshBuild();
        }

        // Everything below runs only in debug builds.
        if (!Debug.isDebugBuild)
        {
            return;
        }

        // Brackets rotate the selected module in 60-degree steps.
        if (Input.GetKeyDown(KeyCode.LeftBracket) && SelectedShipModule != null)
        {
            SelectedShipModule.Rotation -= 60;
        }

        if (Input.GetKeyDown(KeyCode.RightBracket) && SelectedShipModule != null)
        {
            SelectedShipModule.Rotation += 60;
        }

    }
   
    /// <summary>
    /// Destroy is deferred to the end of the frame, so old entries remain briefly beside the new
    /// ones. A prefab without a ShipModule would make the Module setter throw.
    /// </summary>
    private void PopulateModuleList()
    {
        foreach (Transform child in moduleListContainer)
        {
            Destroy(child.gameObject);
        }

        foreach (GameObject prefab in Shipbuilder.Factory.prefabs)
        {
            ShipModule module = prefab.GetComponent<ShipModule>();
            ModuleSelection sel = Instantiate(moduleSelectionPrefab);
            sel.transform.SetParent(moduleListContainer, false);
            sel.Module = module;
            sel.shipyard = this;
        }
    }
}
