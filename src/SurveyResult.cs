/*
 * Outcome of a survey choice: text, image, next encounter index and commodity changes.
 * GetCommodities rolls each effect's amount and drops zero rolls.
 */
using System;
using System.Collections.Generic;
using Sirenix.OdinInspector;
using UnityEngine;

[Serializable]
public class SurveyResult
{
	[TextArea(3, 8)]
	public string resultDescription;
	public Sprite resultImage;
	public int nextSurveyIndex;
	public List<CommodityEffect> commodityEffects;

	public List<CommodityQuantity> GetCommodities()
	{
		List<CommodityQuantity> list = new List<CommodityQuantity>();
		foreach (CommodityEffect effect in commodityEffects)
		{
			// Integer Random.Range excludes its max, hence the +1, so min -2 and max 3 gives -2
			// through 3.
			int amount = UnityEngine.Random.Range(effect.minValue, effect.maxValue + 1);
			if (amount != 0)
			{
				list.Add(new CommodityQuantity(effect.commodity, amount));
			}
		}

		return list;
	}
}

[Serializable]
public class CommodityEffect
{
	public Commodity commodity;
	public int minValue;
	public int maxValue;
}
