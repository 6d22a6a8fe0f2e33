/*
 * One entry in the shipyard's module list that shows a module's name and, when selected, makes
 * that module the shipyard's build selection.
 */
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class ModuleSelection : MonoBehaviour
{
    public TextMeshProUGUI moduleName;
    public Image icon;
    public TextMeshProUGUI cost;
    public Image resourceIcon;

    [System.NonSerialized]
    public ShipyardScreen shipyard;

    private ShipModule module;

    /// <summary>
    /// Write-only; sets only the name label, and throws if given null.
    /// </summary>
    public ShipModule Module
    {
        set
        {
            module = value;
            moduleName.text = module.moduleName;
        }
    }

    /// <summary>
    /// Requires shipyard to be assigned, which ShipyardScreen.PopulateModuleList does when it makes
    /// the entry.
    /// </summary>
    public void OnSelect()
    {
        shipyard.BuildSelection = module;
    }
}
