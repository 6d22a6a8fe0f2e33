/*
 * Drives the game through scripted input and waits to check the planet anomaly survey flow:
 * scanning, the modal survey panel, choice conditions, encounter advancement and random commodity
 * rolls. Each test starts its own play session, and most pin the Ancient Ruins anomaly to
 * encounter 0 first, because that survey index lives on the shared anomaly and moves forward as
 * encounters finish.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class SurveyTests
{
    /// <summary>
    /// Single throws unless exactly one Planet in the scene is named Tamsin.
    /// </summary>
    private static Planet Tamsin => ((Planet[])Object.FindObjectsOfType(typeof(Planet))).Single(p => p.name == "Tamsin");

    [Fact]
    public void ScanningFindsTheAnomalyAndSurveyingItAppliesAChoice()
    {
        Play.Start("loadCurrentSector");
        AnomalyManager.SetSurveyIndex(AnomalyManager.GetAnomaly("Ancient Ruins"), 0);
        Ship ship = Player.PlayerShip;
        Play.Do("wait 60");
        // The scan prompt must be fully faded in after 60 frames before E is pressed.
        Assert.Contains("\"E: Scan\" alpha=1.00", Play.Screen("Prompt"));

        Play.Do("E", "wait 210");
        Assert.True(Tamsin.scanned);
        Assert.Contains("\"+25 Research Points\"", Play.Screen("Crew Message"));
        Assert.Equal(25, ship.Commodities.GetCurrent(Commodity.RESEARCH_POINTS));
        Assert.Contains("discovery", Play.Screen("UI Audio"));

        // Pressing E again starts the survey, and after 600 frames the game is paused behind the
        // modal panel.
        Play.Do("E", "wait 600");
        Assert.True(GameManager.IsPaused);
        Assert.Equal(GameManager.GameContext.MODAL_DIALOG, GameManager.Context);
        string panel = Play.Screen("Survey Panel");
        Assert.Contains("\"The Gate\"", panel);
        Assert.Contains("\"Send an engineering team\"", panel);
        // The glyph choice's condition is not met at this point, so it must be hidden rather than
        // shown disabled.
        Assert.DoesNotContain("Read the glyphs", panel);

        Play.Do("click Force the gate");
        Assert.Equal(7, ship.Commodities.Crew);
        // Forcing the gate costs one crew and adds a random 5 to 10 research points on top of the
        // 25 from scanning.
        Assert.InRange(ship.Commodities.GetCurrent(Commodity.RESEARCH_POINTS), 30, 35);
        Assert.Contains("\"-1 CREW\"", Play.Screen("Rewards"));

        Play.Do("click Return", "wait 60");
        Assert.False(GameManager.IsPaused);
        Assert.Equal(GameManager.GameContext.IN_GAME, GameManager.Context);
        Assert.True(Tamsin.surveyed);
        Play.Do("wait 300");
        Assert.Null(Object.FindObjectOfType<SurveyLander>());
        // Finishing the encounter moves the survey index on, so the planet's next encounter
        // becomes The Vault.
        Assert.Equal("The Vault", Tamsin.Anomaly.SurveyEncounter.name);
    }

    [Fact]
    public void ALanderThatLandsWhileTheStationIsOpenComesBackUnsurveyed()
    {
        Play.Start("loadCurrentSector");
        AnomalyManager.SetSurveyIndex(AnomalyManager.GetAnomaly("Ancient Ruins"), 0);
        // Scans, starts a survey, and then keeps the station open through the lander's landing
        // before leaving, so the survey never gets applied.
        Play.Do("E", "wait 300", "E", "wait 30", "F10", "wait 300", "click Leave Station", "wait 420");
        Assert.False(Tamsin.surveyed);
        Assert.Null(Object.FindObjectOfType<SurveyLander>());
        Assert.Contains("\"E: Survey\"", Play.Screen("Prompt"));
    }

    [Fact]
    public void ChoicesOpenByTheirConditionsAndTheLastEncounterEndsTheSurvey()
    {
        Play.Start("loadCurrentSector");
        PlanetAnomaly ruins = AnomalyManager.GetAnomaly("Ancient Ruins");
        SurveyChoice[] choices = ruins.surveyEncounters[0].choices.ToArray();
        Assert.True(choices[0].IsAvailable);
        Assert.False(choices[2].IsAvailable);
        // A quantity equal to the current crew is still available, and one more is not, so this
        // choice needs at least that much.
        choices[1].commodityQuantity.quantity = Player.PlayerShip.Commodities.Crew;
        Assert.True(choices[1].IsAvailable);
        choices[1].commodityQuantity.quantity += 1;
        Assert.False(choices[1].IsAvailable);
        var chance = new SurveyChoice { condition = SurveyChoice.ChoiceCondition.RANDOM, randomProbability = 0 };
        Assert.False(chance.IsAvailable);

        // The vault's one choice is applied at once
        AnomalyManager.SetSurveyIndex(ruins, 1);
        // Opening the panel on the vault applies its single choice right away, which moves the
        // index past the last encounter.
        UIManager.Instance.surveyPanel.Anomaly = ruins;
        Assert.Equal(2, AnomalyManager.GetSurveyIndex(ruins));
        Assert.Null(ruins.SurveyEncounter);
        Tamsin.scanned = true;
        // Once no encounter is left, a scanned planet offers no prompt at all.
        Assert.Equal("", Tamsin.Prompt);
        // Puts the shared anomaly back at its first encounter.
        AnomalyManager.SetSurveyIndex(ruins, 0);
    }

    [Fact]
    public void CommodityRollsStayInTheirRangeAndDropZeros()
    {
        Play.Begin(1);
        var result = new SurveyResult
        {
            commodityEffects = new System.Collections.Generic.List<CommodityEffect>
            {
                new CommodityEffect { commodity = Commodity.FUEL, minValue = -2, maxValue = 3 },
                new CommodityEffect { commodity = Commodity.GOLD, minValue = 0, maxValue = 0 },
            }
        };
        // 200 rolls make it very likely that both range ends show up; the gold effect, which can
        // only roll 0, adds nothing.
        int[] rolls = Enumerable.Range(0, 200).SelectMany(_ => result.GetCommodities()).Select(q => q.quantity).ToArray();
        Assert.All(rolls, r => Assert.InRange(r, -2, 3));
        // Zero quantities are dropped, so neither gold nor a zero fuel roll appears in the
        // results.
        Assert.DoesNotContain(0, rolls);
        Assert.Contains(-2, rolls);
        Assert.Contains(3, rolls);
    }
}
