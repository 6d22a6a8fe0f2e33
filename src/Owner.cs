using UnityEngine;

/// <summary>
/// The team an object belongs to.
/// </summary>
public class Owner : MonoBehaviour {
    public TeamId teamId;

    public bool IsEnemy(TeamId other) {
        return TeamManager.GetDisposition(teamId, other) < 0;
    }
}
