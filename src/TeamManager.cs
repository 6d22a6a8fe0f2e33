using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// How the teams stand towards each other, and the colours the map gives them.
/// </summary>
public class TeamManager : Manager<TeamManager> {
    public Color enemyColor = Color.red;
    public Color friendlyColor = Color.green;

    public List<TeamDisposition> dispositions = new List<TeamDisposition>();

    /// <summary>
    /// A team is friendly to itself (1); a pair with no entry is neutral (0). Below zero is hostile.
    /// </summary>
    public static float GetDisposition(TeamId team1, TeamId team2) {
        if (team1 == team2) {
            return 1;
        }

        foreach (TeamDisposition disposition in Instance.dispositions) {
            if ((disposition.team1 == team1 && disposition.team2 == team2)
                || (disposition.team1 == team2 && disposition.team2 == team1)) {
                return disposition.disposition;
            }
        }

        return 0;
    }
}
