/*
 * Asset describing an anomaly a planet can carry: its scan discovery, ordered survey encounters,
 * level range, required environment and occurrence counts.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[CreateAssetMenu(fileName = "Planet Anomaly", menuName = "Planet Anomaly")]
public class PlanetAnomaly : ScriptableObject
{
	public Discovery scanDiscovery;

	public List<PlanetSurvey> surveyEncounters;

	public int minLevel;
	public int maxLevel;
	public PlanetEnvironment environment;
	public int minOccurrences = 1;
	public int maxOccurrences = 1;

	public PlanetSurvey SurveyEncounter
	{
		get
		{
			int index = AnomalyManager.GetSurveyIndex(this);
			// The player's stored index selects the encounter, and any index outside the list
			// yields null.
			if (index > -1 && index < surveyEncounters.Count)
			{
				return surveyEncounters[index];
			}

			return null;
		}
	}

	public bool IsValidForPlanet(PlanetData planetData, Planet planetPrefab)
	{
		// A planet that already has an anomaly is rejected.
		if (!String.IsNullOrEmpty(planetData.anomaly))
		{
			return false;
		}

		if (!planetPrefab.environments.Contains(environment))
		{
			return false;
		}

		if (planetData.level < minLevel)
		{
			return false;
		}

		// A maxLevel of 0 or less means no upper bound, so maxLevel 0 accepts level 50.
		if (maxLevel > 0 && planetData.level > maxLevel)
		{
			return false;
		}

		return true;
	}
}
