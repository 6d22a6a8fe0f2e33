/*
 * Loads every PlanetAnomaly asset under the "Anomalies" resources folder into a static lookup
 * keyed by asset name, and records per anomaly name which survey encounter the player has reached.
 * GetAnomaly runs Init lazily on first use, but Anomalies reads the dictionary directly, so Init
 * must have run first. Unrecorded survey indices read as 0.
 */
using System.Collections.Generic;
using UnityEngine;

public class AnomalyManager : Manager<AnomalyManager>
{
	public SurveyLander landerPrefab;
	
	private static Dictionary<string, PlanetAnomaly> anomalyLookUp;
	private static Dictionary<string, int> playerSurveyIndex = new Dictionary<string, int>();

	public static PlanetAnomaly GetAnomaly(string surveyId)
	{
		if (anomalyLookUp == null)
		{
			Instance.Init();
		}

		PlanetAnomaly anomaly = null;
		anomalyLookUp.TryGetValue(surveyId, out anomaly);
		return anomaly;
	}

	public static int GetSurveyIndex(PlanetAnomaly anomaly)
	{
		if (playerSurveyIndex.ContainsKey(anomaly.name))
		{
			return playerSurveyIndex[anomaly.name];
		}

		return 0;
	}

	public static void SetSurveyIndex(PlanetAnomaly anomaly, int index)
	{
		playerSurveyIndex[anomaly.name] = index;
	}

	public static List<PlanetAnomaly> Anomalies => new List<PlanetAnomaly>(anomalyLookUp.Values);

	public override void Init()
	{
		base.Init();
		// Load from resources
		anomalyLookUp = new Dictionary<string, PlanetAnomaly>();
		Object[] planetAnomalies = Resources.LoadAll("Anomalies", typeof(PlanetAnomaly));
		foreach (Object so in planetAnomalies)
		{
			PlanetAnomaly anomaly = (PlanetAnomaly) so;
			// Assets sharing a name overwrite each other, so the last one loaded wins.
			anomalyLookUp[anomaly.name] = anomaly;
		}
		
		Debug.Log("Loaded " + anomalyLookUp.Count + " anomalies");
	}
}
