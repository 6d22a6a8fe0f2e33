/*
 * One survey encounter: name, description, image, player choices and two flags shaping its flow.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

[Serializable]
public class PlanetSurvey
{
	public string name;
	public bool skipToResult = false;

	[TextArea(3, 8)]
	public string description;

	public Sprite image;

	public List<SurveyChoice> choices;

	public bool includeReturn;
}
