/*
 * Marks an object for the edgedar. On its first Update it registers with the UI manager's Edgedar
 * to get an icon, and registers again whenever that icon has been destroyed. Visibility follows
 * the map icon of a live PersistentObject on the same object, and Disposition reads the team
 * manager's stance toward the owner's team.
 */
using TMPro;
using UnityEngine;

public class EdgedarTarget : MonoBehaviour 
{
    public EdgedarIcon edgedarPrefab;

    /// <summary>
    /// Optional; when set, Edgedar hides the icon as soon as half of this collider's bounds is in
    /// view.
    /// </summary>
    public Collider visualCollider;
    
    /// <summary>
    /// Colour the icon eases toward each frame.
    /// </summary>
    public Color iconColor;

    private Edgedar edgedar;
    private EdgedarIcon icon;
    private Owner owner;

    private PersistentObject _persistent;

    private Visible _visible;

    public EdgedarIcon Icon
    {
        get { return icon; }
    }

    private PersistentObject Persistent
    {
        get
        {
            if (_persistent == null)
            {
                _persistent = GetComponent<PersistentObject>();
            }
            return _persistent;
        }
    }

    /// <summary>
    /// False when there is no PersistentObject, it is not alive, or it has no map icon; otherwise
    /// the map icon decides.
    /// </summary>
    public bool IsVisible
    {
        get
        {
            if (Persistent == null || !Persistent.IsAlive)
            {
                return false;
            }

            if (Persistent.MapIcon == null)
            {
                return false;
            }

            return Persistent.MapIcon.IsVisible;
        }
    }

    /// <summary>
    /// Zero for objects without an Owner component.
    /// </summary>
    public float Disposition {
        get {
            if (owner == null)
            {
                return 0;
            }
            
            return TeamManager.GetDisposition(TeamId.PLAYER, owner.teamId);
        }
    }

	/// <summary>
	/// Without a prefab the component disables itself, so Update never tries to register an icon.
	/// </summary>
	void Start () 
    {
        edgedar = Manager<UIManager>.Instance.edgedar;
        owner = GetComponent<Owner>();
        if (edgedarPrefab == null)
        {
            Debug.LogWarning(this + " expected edgedar prefab");
            enabled = false;
            return;
        }
        
	}

    private void Update()
    {
        // A destroyed icon compares equal to null, so a new icon is made after the old one has
        // faded out and destroyed itself.
        if (icon == null)
        {
            icon = edgedar.RegisterEdgedarTarget(this);
            icon.target = this;
        }

    }
}
