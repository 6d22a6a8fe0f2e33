/*
 * One option in a survey encounter, pairing a result with an availability condition. IsAvailable
 * evaluates the condition on every read: true for ALWAYS, enough of the commodity on the player
 * ship, or a random roll. LORE and unknown values give false. IsCommodityRequired and IsRandom
 * drive the ShowIf attributes, so their fields appear in the inspector only for that condition.
 */
using System;
using Sirenix.OdinInspector;
using UnityEngine;

[Serializable]
public class SurveyChoice
{
	public enum ChoiceCondition
	{
		ALWAYS,
		COMMODITY,
		LORE,
		RANDOM
	}
	public string choiceText;
	public SurveyResult result;
	public ChoiceCondition condition;

	[ShowIf("IsCommodityRequired")]
	public CommodityQuantity commodityQuantity;

	[ShowIf("IsRandom")]
	public float randomProbability = 1.0f;

	public bool IsAvailable
	{
		get
		{
			switch (condition)
			{
				case ChoiceCondition.ALWAYS:
					return true;
				case ChoiceCondition.COMMODITY:
					if (Player.PlayerShip.Commodities.GetCurrent(commodityQuantity.commodity) >= commodityQuantity.quantity)
					{
						return true;
					}
					return false;
				case ChoiceCondition.LORE:
					Debug.LogWarning("Unimplemented check");
					return false;
				case ChoiceCondition.RANDOM:
					// Rolls again on each read, so two reads can disagree, and a probability of 0
					// never passes.
					return UnityEngine.Random.Range(0.0f, 1.0f) < randomProbability;
				default:
					return false;
			}
		}
	}

	private bool IsAlwaysShown => condition == ChoiceCondition.ALWAYS;
	private bool IsCommodityRequired => condition == ChoiceCondition.COMMODITY;
	private bool IsLoreRequired => condition == ChoiceCondition.LORE;
	private bool IsRandom => condition == ChoiceCondition.RANDOM;
}
