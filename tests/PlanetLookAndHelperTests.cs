/*
 * Checks seeded planet looks and a set of small helpers. These are Rotate, FlareLight, burn and
 * fade effects, ScanEffect, VectorVisualizer, Teletype, CanvasFader, PrefabSelector,
 * WeightedSelector, PrefabFactory pooling, Reflect field copying, Intercept maths and the random
 * helpers on UniverseGenerator. Game starts seed 7 and lets it settle. Loaded takes a fresh planet
 * instance from the PersistentFactory, loads it with a given seed and returns its renderer's
 * shared material. Look joins that material's tints, texture offsets and the sum of the height
 * map's red channel into one string, so two looks compare as text.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;
using Rng = System.Random;

public class PlanetLookAndHelperTests
{
    private static T Find<T>() where T : Object => Object.FindObjectOfType<T>();

    private static void Game()
    {
        Play.Start("seed=7");
        Play.Do("wait 30");
    }

    private static Material Loaded(string kind, PlanetData data, int seed)
    {
        // The same PlanetData is reused across calls; only its seed is overwritten each time.
        data.seed = seed;
        var planet = Find<PersistentFactory>().GetInstance(kind).GetComponent<Planet>();
        planet.LoadFromData(data);
        return planet.visual.GetComponent<Renderer>().sharedMaterial;
    }

    private static string Look(Material m) => string.Join(" ", m.GetColor("_Tint"), m.GetColor("_HighTint"), m.GetColor("_LowTint"),
        m.GetTextureOffset("_LowTexture"), m.GetTextureOffset("_HighTexture"), (m.GetTexture("_HeightMap") as Texture2D)?.GetPixels().Sum(p => p.r));

    [Fact]
    public void PlanetsTakeTheirOwnLookFromTheirSeed()
    {
        Game();
        var data = (PlanetData)Find<Planet>().GetSaveData();
        foreach (string kind in new[] { "Terrestrial Planet", "Ice Planet", "Gas Giant Planet" })
        {
            Material first = Loaded(kind, data, 11), again = Loaded(kind, data, 11);
            // Each load gets its own material, yet the same seed gives an identical look and a new
            // seed gives a different one.
            Assert.NotSame(first, again);
            Assert.Equal(Look(first), Look(again));
            Assert.NotEqual(Look(first), Look(Loaded(kind, data, 12)));
        }
        var random = new Rng(11);
        var giant = (GasGiantPlanet)PersistentFactory.GetPrefab("Gas Giant Planet");
        // Rebuilds the gas giant's look by hand from Random(11). The first two draws are the low
        // and high texture x offsets, and the third and fourth sample the upper and lower
        // atmosphere gradients. The base tint is clear and there is no height map, so the planet
        // must take exactly these first four draws in this order.
        float[] d = Enumerable.Range(0, 4).Select(i => (float)random.NextDouble()).ToArray();
        Assert.Equal(string.Join(" ", Color.clear, giant.upperAtmosphere.Evaluate(d[2]), giant.lowerAtmosphere.Evaluate(d[3]),
            new Vector2(d[0], 0), new Vector2(d[1], 0), null), Look(Loaded("Gas Giant Planet", data, 11)));
        var map = (Texture2D)Loaded("Ice Planet", data, 11).GetTexture("_HeightMap");
        // Indices run 0 to 64. Column 0 must equal column 64 and row 0 must equal row 64, so
        // opposite edges of the height map match.
        Assert.All(Enumerable.Range(0, 65), i => Assert.Equal((map.GetPixel(0, i), map.GetPixel(i, 0)), (map.GetPixel(64, i), map.GetPixel(i, 64))));
    }

    [Fact]
    public void RotateSpinsOncePerPeriodAndKeepsItThroughSaveAndLoad()
    {
        Game();
        Rotate nexus = Find<WarpNexus>().GetComponent<Rotate>(), planet = Find<Planet>().GetComponent<Rotate>();
        // With a period of 4, the expected 90-degree turn is a quarter of a revolution, so the
        // wait covers a quarter period. The nexus turns its own transform, while the planet turns
        // its rotated child.
        nexus.period = planet.period = 4;
        Quaternion[] from = { nexus.transform.localRotation, planet.rotated.localRotation };
        Play.Do("wait 60");
        Assert.Equal(from.Select(q => q * Quaternion.Euler(0, 90, 0)), new[] { nexus.transform.localRotation, planet.rotated.localRotation });
        nexus.period = 7;
        nexus.axis = Vector3.right;
        Play.Do("F6", "F7", "wait 1");
        Rotate loaded = Find<WarpNexus>().GetComponent<Rotate>();
        Assert.NotSame(nexus, loaded);
        // After F6 and F7 the nexus has a new Rotate instance that still holds the changed period
        // and axis.
        Assert.Equal((7f, Vector3.right), (loaded.period, loaded.axis));
    }

    [Fact]
    public void FlareLightScalesTheStarFlareWithItsLight()
    {
        Game();
        var star = Find<FlareLight>();
        float start = star.GetComponent<ProFlare>().GlobalScale;
        star.sourceLight.intensity = 0.25f;
        Play.Do("wait 1");
        // At a light intensity of 0.25, the flare's GlobalScale drops to a quarter of its starting
        // value.
        Assert.Equal(start / 4, star.GetComponent<ProFlare>().GlobalScale, 3);
    }

    [Fact]
    public void BurnEffectTurnsSystemsOnAtOrBelowThreshold()
    {
        Game();
        Assert.Contains("Smoke: particles emission=off", Play.Screen("Scout/Damage"));
        Play.Do("F9", "wait 1");
        // F9 turns the smoke on but leaves the fire off. Killing the module at (0,1) brings
        // hullIntegrity down to 0.5, which turns the fire on too.
        Assert.Contains("Smoke: particles emission=on\nLive Sector/Scout/Damage/Fire: particles emission=off", Play.Screen("Scout/Damage"));
        Player.PlayerShip.GetModuleAt(new HexCoordinates(0, 1)).Health.Kill();
        Assert.Equal(0.5f, Player.PlayerShip.hullIntegrity);
        Assert.Contains("Fire: particles emission=on", Play.Screen("Scout/Damage"));
    }

    [Fact]
    public void EffectFadeDimsItsLightThenRemovesItsObject()
    {
        Play.Begin(1);
        var go = new GameObject("Blast", typeof(ParticleSystem), typeof(Light));
        var light = go.GetComponent<Light>();
        light.intensity = 4;
        go.AddComponent<EffectFade>().duration = 2;
        Host.Step(0.5f);
        Assert.False(go.GetComponent<ParticleSystem>().isPlaying);
        // A linear fade over 2 seconds from intensity 4 gives 4 × (1 − 0.5/2) = 3 after half a
        // second. By then the particles have stopped.
        Assert.Equal(3, light.intensity, 4);
        Host.Step(2);
        // At intensity 0 the object still exists. It is gone one step later, which the overloaded
        // == of UnityEngine.Object reports as null.
        Assert.True(light.intensity == 0 && go != null);
        Host.Step();
        Assert.True(go == null);
    }

    [Fact]
    public void ScanEffectPansAndSetsVolumeFromProgress()
    {
        Play.Begin(1);
        var scan = new GameObject("Scan", typeof(MeshRenderer), typeof(AudioSource), typeof(ScanEffect)).GetComponent<ScanEffect>();
        // The table fits pan = 2 × progress − 1, clamped to ±1, and volume = 1 − |pan|. A progress
        // of 2 clamps to pan 1 and volume 0.
        foreach ((float progress, float pan, float volume) in new[] { (0.25f, -0.5f, 0.5f), (0.5f, 0f, 1f), (0.75f, 0.5f, 0.5f), (2f, 1f, 0f) })
        {
            scan.Progress = progress;
            Assert.Equal((pan, volume), (scan.GetComponent<Renderer>().material.GetFloat("_Pan"), scan.GetComponent<AudioSource>().volume));
        }
    }

    [Fact]
    public void VectorVisualizerDrawsItsVectorFromItsPosition()
    {
        Play.Begin(1);
        var shown = new GameObject("Arrow").AddComponent<VectorVisualizer>();
        shown.vector = new Vector3(0, 0, 5);
        foreach (Vector3 at in new[] { new Vector3(1, 2, 3), Vector3.left })
        {
            shown.transform.position = at;
            Host.Step();
            // After each step the line runs from the current position to position plus vector, so
            // it follows moves.
            Assert.Equal((at, at + shown.vector), (shown.line.GetPosition(0), shown.line.GetPosition(1)));
        }
    }

    [Fact]
    public void TeletypeTypesAtItsRateAndRestartsOnNewText()
    {
        Play.Begin(1);
        var text = new GameObject("Message", typeof(RectTransform)).AddComponent<Text>();
        var typer = text.gameObject.AddComponent<Teletype>();
        typer.charactersPerSecond = 8;
        typer.caretColor = Color.red;
        typer.Text = "Hello world";
        // Typing still advances while Time.timeScale is 0.
        Time.timeScale = 0;
        Host.Step(0.25f);
        // After 0.25 s at 8 characters per second, 2 characters are typed in white. The caret
        // colour marks the next one, and the rest stay in layout but almost fully transparent.
        Assert.Equal("<color=#FFFFFFFF>He</color><color=#FF0000FF>l</color><color=#00000001>lo world</color>", text.text);
        Host.Step(1);
        // After 1.25 s, 10 characters are typed and the caret sits on the 11th. Once everything is
        // typed, the text is plain with no colour tags.
        Assert.Equal("<color=#FFFFFFFF>Hello worl</color><color=#FF0000FF>d</color>", text.text);
        Host.Step(2);
        Assert.Equal("Hello world", text.text);
        typer.Text = "Bye now";
        // Setting new text clears the output at once. Typing then restarts: 0.125 s × 8 gives one
        // character.
        Assert.Equal("", text.text);
        Host.Step(0.125f);
        Assert.Equal("<color=#FFFFFFFF>B</color><color=#FF0000FF>y</color><color=#00000001>e now</color>", text.text);
    }

    [Fact]
    public void CanvasFaderFadesAndTurnsOffAtZeroWhereAsked()
    {
        Play.Begin(1);
        var fader = new GameObject("Panel").AddComponent<CanvasFader>();
        var kept = new GameObject("Kept").AddComponent<CanvasFader>();
        var group = fader.GetComponent<CanvasGroup>();
        // The chained assignment turns off disableOnFade on kept and hides both panels.
        kept.disableOnFade = fader.Visible = kept.Visible = false;
        Host.Step(0.25f);
        // The fade runs at one unit of alpha per second: 1 − 0.25 = 0.75.
        Assert.Equal(0.75f, group.alpha);
        Host.Step(1);
        Assert.True(fader.Alpha == 0 && fader.gameObject.activeSelf);
        Host.Step(0.25f);
        // The panel reaches zero alpha while still active and is switched off on the next step.
        // kept, with disableOnFade off, stays active.
        Assert.False(fader.gameObject.activeSelf);
        Assert.True(kept.gameObject.activeSelf);
        fader.Visible = true;
        Host.Step(0.25f);
        // Showing the panel again fades it up from 0 at the same rate.
        Assert.Equal(0.25f, group.alpha);
    }

    [Fact]
    public void PrefabSelectorPicksByWeightRepeatablyAndByName()
    {
        Play.Begin(1);
        GameObject rock = Host.MakePrefab(new GameObject("Rock")), ice = Host.MakePrefab(new GameObject("Ice"));
        var selector = Host.MakePrefab(new GameObject("Selector")).AddComponent<PrefabSelector>();
        selector.selections = new List<PrefabSelection> { new PrefabSelection { prefab = rock, weight = 1 }, new PrefabSelection { prefab = ice, weight = 3 } };
        List<GameObject> Draw(Rng r) => Enumerable.Range(0, 4000).Select(i => selector.RandomPrefab(r)).ToList();
        Assert.Equal(Draw(new Rng(9)), Draw(new Rng(9)));
        // Weights 1 and 3 give the rock an expected share of a quarter, 1000 of 4000. The range
        // allows for random spread, and the same seed gives the same sequence.
        Assert.InRange(Draw(new Rng(9)).Count(p => p == rock), 850, 1150);
        Assert.Same(ice, selector.GetPrefab("Ice"));
    }

    [Fact]
    public void WeightedSelectorKeepsDefaultWeightAndPickOrder()
    {
        var selector = new WeightedSelector<string> { ["a"] = 2, ["b"] = 3, ["zero"] = 0, [null] = 5 };
        // The weights total 10 and are laid out in insertion order: a covers [0,0.2), b [0.2,0.5),
        // null [0.5,1.0]. The zero-weight entry is never picked, and 1.0 still falls to the last
        // entry.
        Assert.Equal(new[] { "a", "a", "b", null, null }, new[] { 0.0, 0.19, 0.2, 0.5, 1.0 }.Select(d => selector.ChooseElement(d)));
        selector["a"] = 2;
        // Setting a again, even to the same weight, moves it after b: now b covers [0,0.3) and a
        // [0.3,0.5).
        Assert.Equal(new[] { "b", "a" }, new[] { 0.1, 0.4 }.Select(d => selector.ChooseElement(d)));
        selector.Clear();
        // After Clear the total is 5, the weight held by the null entry.
        Assert.Equal(5, selector.TotalValue);
    }

    [Fact]
    public void PrefabFactoryPoolsWhatCarriesAPooledObject()
    {
        Play.Begin(1);
        GameObject module = Host.MakePrefab(new GameObject("Module", typeof(PooledObject), typeof(Health)));
        var factory = new GameObject("Factory").AddComponent<PrefabFactory>();
        factory.prefabs = new List<GameObject> { module, Host.MakePrefab(new GameObject("Rock")) };
        GameObject taken = factory.GetInstance("Module");
        Assert.True(taken.activeInHierarchy && taken.transform.parent == null);
        taken.GetComponent<Health>().health = 0;
        taken.GetComponent<PooledObject>().ReturnToPool();
        // A returned object is deactivated and parked under the factory. The next request for that
        // prefab hands the same object back with its Health reset to 100.
        Assert.True(!taken.activeSelf && taken.transform.parent == factory.transform);
        Assert.Same(taken, factory.GetInstance(module));
        Assert.Equal(100, taken.GetComponent<Health>().health);
        // A prefab without PooledObject gets a new instance on every call.
        Assert.NotSame(factory.GetInstance("Rock"), factory.GetInstance("Rock"));
    }

    private class From { public int n = 3; public string s = "x"; public float f = 2; public List<int> list = new List<int>(); }

    private class To { public int n = 0; public string s = null; public double f = 0; public List<int> list = null; }

    [Fact]
    public void ReflectCopiesMatchingValueAndStringFields()
    {
        var to = new To();
        Reflect.CopyValuesAndStrings(new From(), to);
        // Only fields with the same name and type are copied. The int and the string arrive, the
        // float does not go into the double, and the list is left null.
        Assert.Equal((3, "x", 0.0, (List<int>)null), (to.n, to.s, to.f, to.list));
    }

    [Fact]
    public void InterceptAimsTurnsAndMeasuresHeading()
    {
        // Reading the arguments as shooter at (1,0,0) standing still, shot speed 2, and target at
        // (11,0,0) moving up at 1: (2t)² = 10² + t² gives t = 10/√3, the height of the hit point.
        Assert.Equal(new Vector3(11, 10 / Mathf.Sqrt(3), 0), Intercept.FirstOrderIntercept(Vector3.right, Vector3.zero, 2, new Vector3(11, 0, 0), Vector3.up));
        // At speed 1 with a gap of 10, a target closing at 1 is met after 10/2 = 5. Targets that
        // recede as fast or faster give 0.
        Assert.Equal(new[] { 5f, 0f, 0f }, new[] { Vector3.left, Vector3.right, 3 * Vector3.right }.Select(v => Mathf.Round(Intercept.FirstOrderInterceptTime(1, 10 * Vector3.right, v))));
        Play.Begin(1);
        Transform mover = new GameObject("Mover").transform;
        Assert.Equal(new[] { false, true, false }, new[] { new Vector3(12, 0, 5), new Vector3(-3, 0, 1), new Vector3(0, 0, 10) }.Select(p => Intercept.InTurningRadius(mover, p, 20, 0.5f)));
        // The mover faces +z by default. The angle is signed, with right at +90 and left at -90,
        // and straight behind at 180.
        Assert.Equal(new[] { 90f, -90f, 180f }, new[] { Vector3.right, Vector3.left, Vector3.back }.Select(d => Mathf.Round(Intercept.DeltaDegrees(mover, d))));
    }

    [Fact]
    public void UniverseGeneratorDrawsRangesNormalsAndShuffles()
    {
        var random = new Rng(3);
        // The expected value uses the first draw of a separate Random(3), so Range consumes
        // exactly one draw: 2 + 4 × NextDouble.
        Assert.Equal(2 + 4 * (float)new Rng(3).NextDouble(), UniverseGenerator.Range(2, 6, random));
        float[] draws = Enumerable.Range(0, 4000).Select(i => UniverseGenerator.NormalDistribution(50, 10, random)).ToArray();
        Assert.InRange(draws.Average(), 49.5, 50.5);
        // Over 4000 draws the mean stays within 0.5 of 50 and the standard deviation within 0.5 of
        // 10.
        Assert.InRange(System.Math.Sqrt(draws.Average(d => (d - 50) * (d - 50))), 9.5, 10.5);
        var orders = Enumerable.Range(0, 6000).Select(i => new List<int> { 0, 1, 2 }).ToList();
        orders.ForEach(list => UniverseGenerator.Shuffle(list, random));
        // Three items have 6 orders, so 6000 shuffles expect about 1000 each. All six must land
        // between 850 and 1150.
        Assert.Equal(6, orders.GroupBy(list => string.Join("", list)).Count(g => g.Count() > 850 && g.Count() < 1150));
    }
}
