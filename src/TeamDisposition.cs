/*
 * Serializable record of a float disposition between a pair of team identifiers.
 */
using System;

[Serializable]
public struct TeamDisposition {
    public TeamId team1;

    public TeamId team2;

    public float disposition;
}
