/*
 * Builds the whole game scene from code in one pass between Host.BeginLoad and Host.EndLoad.
 * Prefabs come first, in this order: icons and markers, modules, ships, then world objects. They
 * must come first because the factories, the sector generators and the authored sector built next
 * hold references to them. The managers follow, then the player with its cameras, then the
 * interface. Settings supply an integer seed, and for the other keys only their presence matters:
 * each one found switches on the matching SectorStart flag. Each private helper builds one prefab
 * or screen, connects its children to the component's fields and returns that component for the
 * caller to finish.
 */
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using static Build;

/// <summary>
/// The game scene as the engine would load it: the managers, the player with the cameras, the HUD,
/// map, edge markers, station, survey panel, crew messages and tutorial, the sector generators with
/// the authored static sector, and the prefabs of the world, its modules, icons and lander.
/// Settings are the scene's inspector values: seed, autoseed, preExplored, loadCurrentSector,
/// openStation.
/// </summary>
public static class GameScene
{
    /// <summary>
    /// Layer for ship grid cells. The shipyard camera texture masks to 1 &lt;&lt; 8, which is 256,
    /// so the cell prefab and that mask must both use this one constant.
    /// </summary>
    public const int GridLayer = 8;

    public static void Load(IDictionary<string, string> settings)
    {
        // Every object is created after BeginLoad and before EndLoad, and anything added to the
        // scene belongs between the two calls.
        Host.BeginLoad();

        // Map icons and edge markers
        var starIcon = Icon<StarIcon>("Star Icon", new Color(1, 0.9f, 0.5f, 0.01f));
        var planetIcon = Icon<PlanetIcon>("Planet Icon", new Color(1, 1, 1, 0.01f));
        var nebulaIcon = Icon<NebulaIcon>("Nebula Icon", new Color(0.6f, 0.3f, 0.8f, 0.01f));
        var nexusIcon = Icon<NexusIcon>("Nexus Icon", new Color(0.3f, 0.8f, 1, 0.01f));
        // Only the nexus icon gets a scale and a Route line, and that line's color starts with
        // zero alpha.
        nexusIcon.scale = 40;
        nexusIcon.lineRenderer = Line(nexusIcon.transform, "Route", new Color(0.3f, 0.8f, 1, 0));
        var shipIcon = Icon<ShipIcon>("Ship Icon", new Color(1, 1, 1, 0.01f));
        var playerShipIcon = Icon<PlayerShipIcon>("Player Ship Icon", new Color(0.2f, 1, 0.2f, 0.01f));
        playerShipIcon.hopperLine = Line(playerShipIcon.transform, "Hop Line", Color.white);
        // Planets use the plain marker. Ships use the EdgedarIconShip variant, which adds a 56 by
        // 56 lock ring over the 40 by 40 marker.
        EdgedarIcon planetMarker = EdgeMarker<EdgedarIcon>("Planet Marker");
        var shipMarker = EdgeMarker<EdgedarIconShip>("Ship Marker");
        shipMarker.lockReticule = Image("Lock Ring", shipMarker.transform, 0, 0, 56, 56);

        // Ship modules, kept in pools
        var moduleFactory = Make<PrefabFactory>("Module Factory", null);
        // Each tuple is (stat, value, damage efficacy). ShipPrefab finds these prefabs by
        // GameObject name, so the names here must match the names in its layouts exactly.
        moduleFactory.prefabs = new List<GameObject>
        {
            Module("Core", Color.white, (Stat.DETECTION_RANGE, 800, false), (Stat.ENERGY_RESERVES, 100, false), (Stat.ENERGY_PRODUCTION_100, 500, false)),
            Module("Engine", Color.cyan, (Stat.THRUST_MAX, 80, true), (Stat.INERTIA_DAMPING, 40, false)),
            Module("Reactor", Color.yellow, (Stat.ENERGY_RESERVES, 150, false), (Stat.ENERGY_PRODUCTION_100, 1000, true)),
            Module("Missile Rack", Color.red, (Stat.MISSILES_RANGE, 160, false), (Stat.MISSILES_DAMAGE, 30, true), (Stat.MISSILES_MAX, 6, false)),
            Module("Hull", Color.gray, (Stat.ARMOR, 20, true)),
        };

        // The station's shipbuilder, away from the sectors, with its grid and camera
        var shipbuilder = Make<Shipbuilder>("Shipbuilder", null);
        // The shipyard camera is placed 10 units above this point, looking down, and renders into
        // an 800 by 800 texture with a 24-bit depth buffer; the station's Ship View panel shows
        // that texture.
        shipbuilder.transform.position = new Vector3(10000, 0, 10000);
        shipbuilder.moduleFactory = moduleFactory;
        shipbuilder.shipLight = Make<Light>("Ship Light", shipbuilder.transform);
        shipbuilder.shipGrid = Make<ShipGrid>("Build Grid", shipbuilder.transform);
        shipbuilder.shipGrid.transform.localPosition = new Vector3(0, -0.5f, 0);
        shipbuilder.shipGrid.cellPrefab = GridCell();
        // The grid starts inactive, but ShipPrefab still uses it below to turn hex coordinates
        // into module positions.
        shipbuilder.shipGrid.gameObject.SetActive(false);
        var shipyardView = new RenderTexture(800, 800, 24) { name = "Shipyard View" };
        Camera("Shipyard Camera", shipbuilder.transform.position + new Vector3(0, 10, 0), shipyardView);

        // Ships: the player's, an enemy's and a trader's
        ShipGrid grid = shipbuilder.shipGrid;
        // Layout entries are (module name, hex x, hex y); the core sits at the origin and the
        // other modules sit around it.
        Ship scout = ShipPrefab("Scout", TeamId.PLAYER, null, shipMarker, grid, moduleFactory,
            ("Core", 0, 0), ("Engine", 0, -1), ("Missile Rack", 1, 0), ("Hull", 0, 1));
        // Commodities reads this list the first time it is accessed, so these values are where the
        // scout's counts start: 8 crew, 4 missiles and 20 fuel.
        scout.Commodities.startingCommodities = new List<CommodityQuantity>
        {
            new CommodityQuantity(Commodity.CREW, 8), new CommodityQuantity(Commodity.MISSILES, 4), new CommodityQuantity(Commodity.FUEL, 20)
        };
        Ship raider = ShipPrefab("Raider", TeamId.LEGION, shipIcon, shipMarker, grid, moduleFactory, ("Core", 0, 0), ("Engine", 0, -1), ("Hull", 0, 1));
        // Replaces the white icon color that ShipPrefab sets. The scout keeps white and passes no
        // map icon.
        raider.EdgedarTarget.iconColor = Color.red;
        Ship trader = ShipPrefab("Trader", TeamId.STARCOM, shipIcon, shipMarker, grid, moduleFactory, ("Core", 0, 0), ("Engine", 0, -1));
        trader.EdgedarTarget.iconColor = Color.green;

        // The world's persistent objects
        Star star = Persistent<Star>("Star", starIcon, 3, true, typeof(ProceduralStar), typeof(Light), typeof(ProFlare), typeof(FlareLight));
        // The star prefab carries ProceduralStar, a Light and flare components; OrbitGenerator
        // later uses its ProceduralStar as each generator's core.
        star.mapTint = new Color(1, 0.9f, 0.5f);
        // Points the flare light at the Light on the same object.
        star.GetComponent<FlareLight>().sourceLight = star.GetComponent<Light>();
        Visual(star.transform, "Corona", new Color(1, 0.9f, 0.5f), 200);
        // The starfield has no map icon, a base visibility of 0 and is not map-permanent; its only
        // content is a white visual scaled to 3000.
        PersistentObject starfield = Persistent<PersistentObject>("Starfield", null, 0, false);
        Visual(starfield.transform, "Stars", Color.white, 3000);

        // Each planet type lists the environments it may have. PlanetPrefab adds the procedural,
        // rotation and edge-marker parts that all three share.
        var terrestrial = PlanetPrefab<TerrestrialPlanet>("Terrestrial Planet", planetIcon, planetMarker, new Color(0.4f, 0.7f, 0.4f),
            PlanetEnvironment.TEMPERATE, PlanetEnvironment.ROCKY, PlanetEnvironment.DESERT, PlanetEnvironment.MOUNTAIN);
        terrestrial.surfaceTint = Gradient(new Color(0.3f, 0.6f, 0.2f), new Color(0.7f, 0.5f, 0.3f));
        var ice = PlanetPrefab<IcePlanet>("Ice Planet", planetIcon, planetMarker, new Color(0.8f, 0.9f, 1), PlanetEnvironment.ICE, PlanetEnvironment.MOON);
        ice.surfaceTint = Gradient(new Color(0.8f, 0.9f, 1), new Color(0.5f, 0.6f, 0.9f));
        var gasGiant = PlanetPrefab<GasGiantPlanet>("Gas Giant Planet", planetIcon, planetMarker, new Color(1, 0.6f, 0.3f), PlanetEnvironment.ORANGE_GAS, PlanetEnvironment.BLUE_GAS);
        gasGiant.upperAtmosphere = Gradient(new Color(1, 0.8f, 0.5f), new Color(0.9f, 0.4f, 0.2f));
        gasGiant.lowerAtmosphere = Gradient(new Color(0.5f, 0.6f, 1), new Color(0.8f, 0.5f, 0.3f));
        // Material creates a new material for each visual, so these band textures land only on the
        // gas giant prefab's surface material.
        Material bands = gasGiant.visual.GetComponent<Renderer>().sharedMaterial;
        bands.SetTexture("_LowTexture", new Texture2D(64, 64) { name = "Low Bands" });
        bands.SetTexture("_HighTexture", new Texture2D(64, 64) { name = "High Bands" });
        gasGiant.GetComponent<ProceduralPlanet>().averageSize = 90;
        gasGiant.GetComponent<ProceduralPlanet>().sizeDistribution = 15;

        // The nebula's maxRange and its procedural average range are both 600, and its cloud
        // visual is scaled to the same 600.
        Nebula nebula = Persistent<Nebula>("Nebula", nebulaIcon, 1, false, typeof(ProceduralNebula));
        nebula.mapTint = new Color(0.6f, 0.3f, 0.8f);
        nebula.maxRange = 600;
        nebula.GetComponent<ProceduralNebula>().averageRange = 600;
        nebula.GetComponent<ProceduralNebula>().rangeDistribution = 150;
        Visual(nebula.transform, "Cloud", new Color(0.6f, 0.3f, 0.8f, 0.3f), 600);
        WarpNexus nexus = Persistent<WarpNexus>("Warp Nexus", nexusIcon, 2, true, typeof(Rotate));
        nexus.GetComponent<Rotate>().period = 20;
        Visual(nexus.transform, "Ring", new Color(0.3f, 0.8f, 1), 60);

        var persistentFactory = Make<PersistentFactory>("Persistent Factory", null);
        // Every prefab that can be spawned as a persistent object is listed here, the three ships
        // included; the GameManager receives this factory.
        persistentFactory.prefabs = new List<GameObject>
        {
            star.gameObject, starfield.gameObject, terrestrial.gameObject, ice.gameObject, gasGiant.gameObject,
            nebula.gameObject, nexus.gameObject, scout.gameObject, raider.gameObject, trader.gameObject,
        };

        // Sector generators and the authored static sector
        var generators = Make("Sector Generators", null).transform;
        // The orbit lists are kept in the given order. The main sequence repeats MAIN_OUTER and
        // uses an orbit padding of 80, while the sparse sequence uses 150.
        OrbitSectorGenerator mainSequence = OrbitGenerator("Main Sequence", generators, star, starfield, 80,
            OrbitType.MAIN_INNER, OrbitType.MAIN_HABITABLE, OrbitType.NEBULA, OrbitType.MAIN_OUTER, OrbitType.MAIN_OUTER);
        OrbitSectorGenerator sparse = OrbitGenerator("Sparse Sequence", generators, star, starfield, 150,
            OrbitType.MAIN_INNER, OrbitType.NEBULA, OrbitType.MAIN_OUTER);
        // The static sector's contents are inactive instances parented under it, each at a fixed
        // position and a heading in degrees about Y.
        GameObject staticSector = Make("Static Sector", null, typeof(GameSector), typeof(StaticSectorGenerator));
        Authored(star, staticSector, new Vector3(-700, 0, 400), 0);
        Authored(raider, staticSector, new Vector3(190, 0, 30), 200);
        Authored(trader, staticSector, new Vector3(-120, 0, -60), 90);
        // The cast holds because the terrestrial prefab's component is a TerrestrialPlanet, which
        // PlanetPrefab limits to Planet types. The name set here replaces the prefab name that
        // Authored copied.
        var tamsin = (Planet)Authored(terrestrial, staticSector, new Vector3(0, 0, 90), 0);
        tamsin.name = "Tamsin";
        tamsin.seed = 42;
        tamsin.anomaly = "Ancient Ruins";

        var procedural = Make<ProceduralManager>("Procedural Manager", null);
        // Each tuple is (generator, frequency, finite). LEGION_TRAINING_1 is the only sector type
        // that uses the authored static sector, and it marks that entry finite.
        procedural.sectorGenerators = new List<SecGenEntry>
        {
            SectorEntry(SectorType.MAIN_SEQUENCE, (mainSequence, 3, false), (sparse, 1, false)),
            SectorEntry(SectorType.LEGION_TRAINING_1, (staticSector.GetComponent<StaticSectorGenerator>(), 1, true), (sparse, 2, false)),
        };
        // A null prefab still adds an entry, with a null orbital and its frequency recorded.
        procedural.orbitalGenerators = new List<OrbitalGenEntry>
        {
            OrbitalEntry(OrbitType.MAIN_INNER, (terrestrial, 3), (ice, 1), (null, 1)),
            OrbitalEntry(OrbitType.MAIN_HABITABLE, (terrestrial, 1)),
            OrbitalEntry(OrbitType.MAIN_OUTER, (gasGiant, 2), (ice, 1)),
            OrbitalEntry(OrbitType.NEBULA, (nebula, 1), (null, 2)),
        };

        // Managers
        var world = Make<GameWorld>("World", null);
        // A missing seed gives 0. A seed that is present must parse as an int, or int.Parse throws
        // a FormatException.
        world.seed = settings.TryGetValue("seed", out string seed) ? int.Parse(seed) : 0;
        var universe = world.gameObject.AddComponent<BetaUniverseGenerator>();
        // Of the branch definitions loaded from Resources/Branches, the one named Main becomes the
        // main branch. If several have that name the last one loaded wins, and if none does the
        // field is not assigned here.
        foreach (SectorBranchDefinition branch in Resources.LoadAll("Branches", typeof(SectorBranchDefinition)))
        {
            if (branch.name == "Main") universe.mainBranch = branch;
        }

        var gameManager = Make<GameManager>("Game Manager", null);
        gameManager.persistentFactory = persistentFactory;
        // The live sector is its own GameSector object, separate from the static sector built
        // above.
        gameManager.liveSector = Make<GameSector>("Live Sector", null);

        var teams = Make<TeamManager>("Team Manager", null);
        teams.dispositions = new List<TeamDisposition>
        {
            new TeamDisposition { team1 = TeamId.PLAYER, team2 = TeamId.LEGION, disposition = -1 },
            new TeamDisposition { team1 = TeamId.PLAYER, team2 = TeamId.WRAE, disposition = -1 },
            new TeamDisposition { team1 = TeamId.PLAYER, team2 = TeamId.STARCOM, disposition = 1 },
        };
        Make<VisibilityManager>("Visibility Manager", null);
        Make<GameTaskManager>("Task Manager", null);
        var anomalies = Make<AnomalyManager>("Anomaly Manager", null);
        // The lander prefab gets a turn rate of 360 and a white hull visual at scale 3.
        anomalies.landerPrefab = Prefab("Survey Lander", typeof(SurveyLander)).GetComponent<SurveyLander>();
        anomalies.landerPrefab.turnRate = 360;
        Visual(anomalies.landerPrefab.transform, "Hull", Color.white, 3);
        Make<MapManager>("Map Manager", null).playerShipIcon = playerShipIcon;
        // The sound manager is built at this point so its microphone can be assigned once the
        // player section creates the listener.
        SoundManager sound = Sounds();

        var sectorStart = Make<SectorStart>("Sector Start", null);
        sectorStart.playerShipPrefab = scout;
        // Only whether each key is present matters; a value such as false still switches the flag
        // on.
        sectorStart.autoseed = settings.ContainsKey("autoseed");
        sectorStart.preExplored = settings.ContainsKey("preExplored");
        sectorStart.loadCurrentSector = settings.ContainsKey("loadCurrentSector");
        sectorStart.openStation = settings.ContainsKey("openStation");

        // The player, the cameras and the map
        Camera gameCamera = Camera("Game Camera", new Vector3(0, 200, 0));
        // The map camera renders into a 1920 by 1080 texture, which a RawImage on the Map canvas
        // shows. That canvas's CanvasGroup starts at alpha 0 and is handed to the camera
        // controller.
        var mapView = new RenderTexture(1920, 1080, 24) { name = "Map View" };
        Camera mapCamera = Camera("Map Camera", Vector3.zero, mapView);
        Canvas mapCanvas = Canvas("Map");
        mapCanvas.gameObject.AddComponent<RawImage>().texture = mapView;
        var mapGroup = mapCanvas.gameObject.AddComponent<CanvasGroup>();
        mapGroup.alpha = 0;
        var player = Make<Player>("Player", null);
        var cameras = player.gameObject.AddComponent<CameraController>();
        player.cameraController = cameras;
        cameras.zoomRate = 0.1f;
        // The game camera starts at height 200, equal to maxGameElevation. The map elevation runs
        // from 300 to 20000, and the starting map height is 4000.
        cameras.gameCamera = gameCamera;
        cameras.mapCamera = mapCamera;
        cameras.mapCanvas = mapGroup;
        cameras.startMapHeight = 4000;
        cameras.minGameElevation = 40;
        cameras.maxGameElevation = 200;
        cameras.minMapElevation = 300;
        cameras.maxMapElevation = 20000;
        // The audio listener is a root object of its own, handed to the sound manager, which has a
        // micElevation of 50.
        sound.microphone = Make<AudioListener>("Microphone", null);

        // The interface
        var ui = Make<UIManager>("UI Manager", null);
        ui.showTutorial = true;
        ui.commodityImages = new Dictionary<Commodity, Sprite>();
        // Creates one blank sprite for each Commodity value, named after that value, so every
        // member of the enum has an image entry.
        foreach (Commodity commodity in System.Enum.GetValues(typeof(Commodity))) ui.commodityImages[commodity] = Sprite(commodity.ToString());
        ui.hud = Hud(ui);
        ui.edgedar = Edgedar();
        // The station screen shares the shipyard camera's texture and the shipbuilder's grid.
        ui.stationScreen = Station(shipyardView, shipbuilder.shipGrid);
        ui.surveyPanel = Survey();
        ui.tutorialScreen = Canvas("Tutorial").gameObject.AddComponent<CanvasGroup>();
        Label("Keys", ui.tutorialScreen.transform, 0, 0, "W thrust, A and D turn, Space hop, E scan, M map, F10 station");
        Canvas dev = Canvas("Dev");
        var devUtil = dev.gameObject.AddComponent<DevUtil>();
        devUtil.fpsDisplay = LegacyLabel("FPS", dev.transform, -800, 500);
        devUtil.playerSpeed = LegacyLabel("Speed", dev.transform, -800, 460);

        // Closes the load begun at the top; nothing is created after this call.
        Host.EndLoad();
    }

    private static T Icon<T>(string name, Color tint) where T : MapIcon
    {
        // Builds a map icon prefab with a tinted child named Visual and stores that renderer in
        // the icon's visual field.
        var icon = Prefab(name, typeof(T)).GetComponent<T>();
        icon.visual = Visual(icon.transform, "Visual", tint);
        return icon;
    }

    private static T EdgeMarker<T>(string name) where T : EdgedarIcon
    {
        // Markers are 40 by 40 UI prefabs with a CanvasGroup. The direction image is 60 by 60,
        // larger than the 40 by 40 icon at the same centre, and the distance labels sit 36 above
        // and 36 below.
        var marker = UiPrefab(name, 40, 40, typeof(CanvasGroup), typeof(T)).GetComponent<T>();
        marker.directional = Image("Direction", marker.transform, 0, 0, 60, 60);
        marker.icon = Image("Icon", marker.transform, 0, 0, 40, 40);
        marker.topText = Label("Distance Above", marker.transform, 0, 36);
        marker.bottomText = Label("Distance Below", marker.transform, 0, -36);
        return marker;
    }

    private static GameObject Module(string name, Color tint, params (Stat stat, int value, bool damage)[] stats)
    {
        // Every module prefab gets health and pooling and lists its stats in the given order. It
        // also sets startPoolSize to 2 and shows a plating visual at 0.9 scale.
        GameObject go = Prefab(name, typeof(ShipModule), typeof(Health), typeof(PooledObject));
        var module = go.GetComponent<ShipModule>();
        module.moduleName = name;
        foreach ((Stat stat, int value, bool damage) in stats)
        {
            module.stats.Add(new ModuleStat { stat = stat, value = value, damageEfficacy = damage });
        }
        go.GetComponent<PooledObject>().startPoolSize = 2;
        Visual(go.transform, "Plating", tint, 0.9f);
        return go;
    }

    private static ShipGridCell GridCell()
    {
        // Cells sit on GridLayer so the shipyard's layer mask includes them, and each gets a thin
        // 0.9 by 0.2 by 0.9 collider.
        var cell = Prefab("Grid Cell", typeof(BoxCollider), typeof(ShipGridCell)).GetComponent<ShipGridCell>();
        cell.gameObject.layer = GridLayer;
        cell.GetComponent<BoxCollider>().size = new Vector3(0.9f, 0.2f, 0.9f);
        // The outline starts gray, matching the shipyard's normal outline color, and the glow
        // starts black; each has a ColorFader that the cell exposes.
        cell.outline = Visual(cell.transform, "Outline", Color.gray).gameObject.AddComponent<ColorFader>();
        cell.glow = Visual(cell.transform, "Glow", Color.black).gameObject.AddComponent<ColorFader>();
        return cell;
    }

    private static Ship ShipPrefab(string name, TeamId team, MapIcon icon, EdgedarIcon marker, ShipGrid grid, PrefabFactory modules,
        params (string module, int x, int y)[] layout)
    {
        // Every ship prefab gets the same set of components, whatever its team.
        GameObject go = Prefab(name, typeof(Rigidbody), typeof(BoxCollider), typeof(Visible), typeof(Ship), typeof(EngineSystem),
            typeof(Reactor), typeof(MissileSystem), typeof(Commodities), typeof(StatSystem), typeof(Owner), typeof(EdgedarTarget));
        var ship = go.GetComponent<Ship>();
        ship.prefabName = name;
        ship.mapIconPrefab = icon;
        ship.Scale = 4;
        ship.Owner.teamId = team;
        ship.Rigid.useGravity = false;
        // Freezing Y position and X and Z rotation keeps the ship on the flat plane, so it can
        // only turn about Y.
        ship.Rigid.constraints = RigidbodyConstraints.FreezePositionY | RigidbodyConstraints.FreezeRotationX | RigidbodyConstraints.FreezeRotationZ;
        go.GetComponent<BoxCollider>().size = new Vector3(3, 1, 3);
        ship.EdgedarTarget.edgedarPrefab = marker;
        ship.EdgedarTarget.visualCollider = go.GetComponent<BoxCollider>();
        ship.EdgedarTarget.iconColor = Color.white;

        foreach ((string moduleName, int x, int y) in layout)
        {
            // Find returns null for a name with no module prefab, and Instantiate then throws.
            // Renaming the copy drops the (Clone) suffix that Unity appends.
            GameObject module = Object.Instantiate(modules.prefabs.Find(p => p.name == moduleName));
            module.name = moduleName;
            module.transform.SetParent(go.transform, false);
            var coordinates = new HexCoordinates(x, y);
            // The module's local position comes from the shared grid's cell position, and the same
            // coordinates are stored on the module.
            module.transform.localPosition = grid.GetCellPosition(coordinates);
            module.GetComponent<ShipModule>().Coordinates = coordinates;
        }

        var burn = Make<BurnEffect>("Damage", go.transform);
        burn.damageEffects = new List<DamageEffect>
        {
            new DamageEffect { minHealth = 0.8f, particleSystem = Make<ParticleSystem>("Smoke", burn.transform) },
            new DamageEffect { minHealth = 0.5f, particleSystem = Make<ParticleSystem>("Fire", burn.transform) },
        };
        return ship;
    }

    private static T Persistent<T>(string name, MapIcon icon, float visibility, bool mapPermanent, params System.Type[] others) where T : PersistentObject
    {
        // Visible and T always come first, followed by any extra types; the icon may be null, as
        // it is for the starfield.
        var types = new List<System.Type> { typeof(Visible), typeof(T) };
        types.AddRange(others);
        var persistent = Prefab(name, types.ToArray()).GetComponent<T>();
        persistent.prefabName = name;
        persistent.mapIconPrefab = icon;
        persistent.mapPermanent = mapPermanent;
        persistent.GetComponent<Visible>().baseVisibility = visibility;
        return persistent;
    }

    private static T PlanetPrefab<T>(string name, MapIcon icon, EdgedarIcon marker, Color tint, params PlanetEnvironment[] environments) where T : Planet
    {
        // Every planet gets visibility 1 and map permanence, plus procedural, rotation and
        // edge-marker components.
        var planet = Persistent<T>(name, icon, 1, true, typeof(ProceduralPlanet), typeof(Rotate), typeof(EdgedarTarget));
        planet.environments = new List<PlanetEnvironment>(environments);
        planet.mapTint = tint;
        // The surface visual is scaled to 50. Its BoxCollider serves as the edge marker's visual
        // collider, and Rotate turns this child instead of the planet root.
        planet.visual = Visual(planet.transform, "Surface", tint, 50).transform;
        var collider = planet.visual.gameObject.AddComponent<BoxCollider>();
        planet.GetComponent<Rotate>().rotated = planet.visual;

        // The scan effect starts inactive, with its own translucent material and a 3-second clip
        // named scan_hum.
        GameObject scan = Make("Scan Effect", planet.transform, typeof(MeshRenderer), typeof(AudioSource), typeof(ScanEffect));
        scan.GetComponent<MeshRenderer>().sharedMaterial = Material(new Color(0.3f, 1, 0.6f, 0.5f));
        scan.GetComponent<AudioSource>().clip = Clip("scan_hum", 3);
        scan.SetActive(false);
        planet.scanEffect = scan.GetComponent<ScanEffect>();

        var target = planet.GetComponent<EdgedarTarget>();
        target.edgedarPrefab = marker;
        target.visualCollider = collider;
        target.iconColor = tint;
        return planet;
    }

    private static OrbitSectorGenerator OrbitGenerator(string name, Transform parent, Star star, PersistentObject starfield, float padding, params OrbitType[] orbits)
    {
        var generator = Make<OrbitSectorGenerator>(name, parent);
        generator.core = star.GetComponent<ProceduralStar>();
        generator.starfield = starfield;
        generator.orbits = new List<OrbitType>(orbits);
        generator.orbitPadding = padding;
        return generator;
    }

    private static PersistentObject Authored(PersistentObject prefab, GameObject sector, Vector3 position, float heading)
    {
        // The copy is renamed to drop the (Clone) suffix, parented without keeping its world
        // position, then placed by world position and Y heading, and left inactive.
        PersistentObject persistent = Object.Instantiate(prefab);
        persistent.name = prefab.name;
        persistent.transform.SetParent(sector.transform, false);
        persistent.transform.position = position;
        persistent.transform.rotation = Quaternion.Euler(0, heading, 0);
        persistent.gameObject.SetActive(false);
        return persistent;
    }

    private static SecGenEntry SectorEntry(SectorType type, params (SectorGenerator generator, int frequency, bool finite)[] entries)
    {
        var entry = new SecGenEntry { sectorType = type, sectorFrequencies = new List<SectorFrequency>() };
        // Each tuple becomes one SectorFrequency, in the order given.
        foreach ((SectorGenerator generator, int frequency, bool finite) in entries)
        {
            entry.sectorFrequencies.Add(new SectorFrequency { sector = generator, frequency = frequency, finite = finite });
        }
        return entry;
    }

    private static OrbitalGenEntry OrbitalEntry(OrbitType type, params (PersistentObject prefab, int frequency)[] entries)
    {
        var entry = new OrbitalGenEntry { orbitType = type, orbitalFrequencies = new List<OrbitalFrequency>() };
        foreach ((PersistentObject prefab, int frequency) in entries)
        {
            // A null prefab gives a null orbital without calling GetComponent on null. A prefab
            // that lacks ProceduralOrbital also gives null, because GetComponent returns null.
            ProceduralOrbital orbital = prefab != null ? prefab.GetComponent<ProceduralOrbital>() : null;
            entry.orbitalFrequencies.Add(new OrbitalFrequency { orbital = orbital, frequency = frequency });
        }
        return entry;
    }

    private static SoundManager Sounds()
    {
        var sound = Make<SoundManager>("Sound Manager", null);
        // Sets an audio source prefab, plus a child AudioSource used as uiAudio.
        sound.audioPrefab = Prefab("Audio Source", typeof(AudioSource)).GetComponent<AudioSource>();
        sound.uiAudio = Make<AudioSource>("UI Audio", sound.transform);
        sound.micElevation = 50;
        // WARP_OUT has two clips and WARP_IN has one; each UISound key below maps to a single clip
        // of its own length.
        sound.gameSounds = new List<SoundEntry>
        {
            new SoundEntry { gameSound = SoundManager.GameSound.WARP_OUT, sounds = new List<AudioClip> { Clip("warp_out_1", 1.5f), Clip("warp_out_2", 1.5f) } },
            new SoundEntry { gameSound = SoundManager.GameSound.WARP_IN, sounds = new List<AudioClip> { Clip("warp_in", 1.5f) } },
        };
        sound.uiSounds = new Dictionary<UISound, AudioClip>
        {
            [UISound.MISSING] = Clip("missing", 0.5f),
            [UISound.OPEN_STATION] = Clip("open_station", 1),
            [UISound.CLOSE_STATION] = Clip("close_station", 1),
            [UISound.BUTTON_HOVER] = Clip("button_hover", 0.2f),
            [UISound.PANEL_OPEN] = Clip("panel_open", 0.5f),
            [UISound.MISSILE_LOCK] = Clip("missile_lock", 0.5f),
            [UISound.DISCOVERY] = Clip("discovery", 1),
            [UISound.OPEN_SURVEY] = Clip("open_survey", 1),
            [UISound.CLOSE_SURVEY] = Clip("close_survey", 1),
        };
        return sound;
    }

    private static Canvas Hud(UIManager ui)
    {
        Canvas hud = Canvas("HUD");
        var stats = Make<ShipStats>("Ship Stats", hud.transform);
        // Each bar is a 300 by 30 panel; the bars are stacked 40 apart, with energy above hull.
        stats.energyBar = Bar("Energy", stats.transform, -700, -450);
        stats.hullBar = Bar("Hull", stats.transform, -700, -490);

        var resources = Make<ResourceHud>("Resources", hud.transform);
        resources.crewText = Label("Crew", resources.transform, 700, -450);
        // The missile icon sits at x 640, to the left of its count label at 700, in the same row
        // as nothing else.
        resources.missileIcon = Image("Missile Icon", resources.transform, 640, -490, 30, 30);
        resources.missileText = Label("Missiles", resources.transform, 700, -490);

        RectTransform jump = Panel("Jump Status", hud.transform, 0, -400, 300, 80, typeof(CanvasGroup), typeof(JumpStatus));
        Label("Jump Text", jump, 0, 0);

        // Only the Prompt label is stored on the InteractionPrompt; the Summary label above it is
        // not.
        ui.interactionPrompt = Panel("Interaction Prompt", hud.transform, 0, -300, 400, 100, typeof(CanvasGroup), typeof(InteractionPrompt))
            .GetComponent<InteractionPrompt>();
        Label("Summary", ui.interactionPrompt.transform, 0, 20);
        ui.interactionPrompt.promptText = Label("Prompt", ui.interactionPrompt.transform, 0, -20);

        ui.crewMessages = Panel("Crew Message", hud.transform, 600, 350, 600, 300, typeof(CanvasGroup), typeof(CrewMessageDisplay))
            .GetComponent<CrewMessageDisplay>();
        CrewMessageDisplay crew = ui.crewMessages;
        crew.scienceOfficer = Sprite("Science Officer");
        crew.crewImage = Image("Portrait", crew.transform, -220, 0, 120, 120);
        crew.messageTitle = Label("Title", crew.transform, 60, 100);
        crew.messageText = Label("Text", crew.transform, 60, 20);
        crew.messageExtra = Label("Extra", crew.transform, 60, -60);
        // The title, text and extra labels sit to the right of the 120 by 120 portrait, and the
        // Dismiss button calls crew.Dismiss directly.
        Button("Dismiss", crew.transform, 200, -120, "Dismiss", crew.Dismiss);
        return hud;
    }

    private static StatusBar Bar(string name, Transform parent, float x, float y)
    {
        RectTransform rect = Panel(name + " Bar", parent, x, y, 300, 30, typeof(StatusBar));
        var bar = rect.GetComponent<StatusBar>();
        // The fill image covers the whole 300 by 30 bar.
        bar.fill = Image("Fill", rect, 0, 0, 300, 30);
        return bar;
    }

    private static Edgedar Edgedar()
    {
        Canvas canvas = Canvas("Edgedar");
        canvas.gameObject.AddComponent<CanvasGroup>();
        canvas.gameObject.AddComponent<CanvasFader>().disableOnFade = false;
        var edgedar = canvas.gameObject.AddComponent<Edgedar>();
        // The lock reticule is a 100 by 100 image carrying a LockReticule, and the edgedar does
        // not store it.
        Image("Lock Reticule", canvas.transform, 0, 0, 100, 100).gameObject.AddComponent<LockReticule>();
        return edgedar;
    }

    private static StationUI Station(RenderTexture shipyardView, ShipGrid grid)
    {
        Canvas canvas = Canvas("Station");
        // The station starts transparent. Its SHOW and HIDE clips each last 0.5 seconds and name
        // OnOpenComplete and OnCloseComplete.
        canvas.gameObject.AddComponent<CanvasGroup>().alpha = 0;
        var animator = canvas.gameObject.AddComponent<Animator>();
        animator.AddClip("SHOW", 0.5f, "OnOpenComplete", 1);
        animator.AddClip("HIDE", 0.5f, "OnCloseComplete", 0);
        var station = canvas.gameObject.AddComponent<StationUI>();
        station.areaTitle = Label("Area Title", canvas.transform, 0, 480);
        station.panel = Panel("Panel", canvas.transform, 0, 0, 1920, 1080);

        // Each area is a hidden 1920 by 900 panel under the station panel, and command is the
        // default area.
        station.command = Area<CommandScreen>("Command", station.panel);
        Label("Orders", station.command.transform, 0, 0, "No orders from command");
        station.research = Area<ResearchScreen>("Research", station.panel);
        Label("Projects", station.research.transform, 0, 0, "No research under way");
        station.shipyard = Area<ShipyardScreen>("Shipyard", station.panel);
        station.defaultArea = station.command;

        ShipyardScreen shipyard = station.shipyard;
        shipyard.shipGrid = grid;
        shipyard.normalOutline = Color.gray;
        shipyard.hoverOutline = Color.white;
        shipyard.hoverGlow = new Color(0.2f, 0.6f, 1);
        // The 800 by 800 view matches the shipyard texture. Clicking it calls shipyard.OnClick,
        // and its CameraTexture masks to GridLayer only.
        RectTransform view = Panel("Ship View", shipyard.transform, -300, 0, 800, 800, typeof(RawImage), typeof(CameraTexture), typeof(Button));
        view.GetComponent<RawImage>().texture = shipyardView;
        shipyard.cameraTexture = view.GetComponent<CameraTexture>();
        shipyard.cameraTexture.layerMask = 1 << GridLayer;
        view.GetComponent<Button>().onClick.AddListener(shipyard.OnClick);
        shipyard.moduleListContainer = Panel("Module List", shipyard.transform, 650, 0, 300, 800);

        // A 280 by 60 prefab for one row of the module list, with its Button connected to the
        // selection's OnSelect.
        GameObject entry = UiPrefab("Module Entry", 280, 60, typeof(Image), typeof(Button), typeof(ModuleSelection));
        var selection = entry.GetComponent<ModuleSelection>();
        selection.moduleName = Label("Name", entry.transform, 0, 10);
        selection.icon = Image("Icon", entry.transform, -110, 0, 40, 40);
        selection.cost = Label("Cost", entry.transform, 0, -15);
        selection.resourceIcon = Image("Resource", entry.transform, 110, 0, 30, 30);
        entry.GetComponent<Button>().onClick.AddListener(selection.OnSelect);
        shipyard.moduleSelectionPrefab = selection;

        // The nav buttons sit along y 440, 250 apart starting at x -600, with Leave Station at x
        // 800; the whole panel starts inactive.
        station.command.navButton = Button("Command Nav", station.panel, -600, 440, "Command", station.OpenCommand);
        station.research.navButton = Button("Research Nav", station.panel, -350, 440, "Research", station.OpenResearch);
        station.shipyard.navButton = Button("Shipyard Nav", station.panel, -100, 440, "Shipyard", station.OpenShipyard);
        Button("Close Station", station.panel, 800, 440, "Leave Station", station.CloseStation);
        station.panel.gameObject.SetActive(false);
        return station;
    }

    private static T Area<T>(string name, Transform panel) where T : StationScreen
    {
        // Each area starts inactive at alpha 0 with 0.3-second SHOW and HIDE clips, and the HIDE
        // clip names CloseComplete.
        var area = Panel(name, panel, 0, 0, 1920, 900, typeof(CanvasGroup), typeof(Animator), typeof(T)).GetComponent<T>();
        area.areaName = name;
        area.GetComponent<CanvasGroup>().alpha = 0;
        var animator = area.GetComponent<Animator>();
        animator.AddClip("SHOW", 0.3f, null, 1);
        animator.AddClip("HIDE", 0.3f, "CloseComplete", 0);
        area.gameObject.SetActive(false);
        return area;
    }

    private static SurveyPanel Survey()
    {
        Canvas canvas = Canvas("Survey");
        // A full-screen back fader sits behind the 1000 by 800 panel; it is hidden at the start
        // and has a peak alpha of 0.6.
        RectTransform back = Panel("Back Fader", canvas.transform, 0, 0, 1920, 1080, typeof(CanvasGroup), typeof(Image), typeof(CanvasFader));
        back.GetComponent<CanvasFader>().startVisible = false;
        back.GetComponent<CanvasFader>().peakAlpha = 0.6f;

        var panel = Panel("Survey Panel", canvas.transform, 0, 0, 1000, 800, typeof(CanvasGroup), typeof(Animator), typeof(SurveyPanel))
            .GetComponent<SurveyPanel>();
        panel.backFader = back.GetComponent<CanvasFader>();
        var animator = panel.GetComponent<Animator>();
        animator.AddClip("SHOW", 0.3f, null, 1);
        animator.AddClip("HIDE", 0.5f, "CloseComplete", 0);
        panel.title = Label("Title", panel.transform, 0, 350);
        panel.image = Image("Picture", panel.transform, 0, 200, 600, 200);
        panel.description = Label("Description", panel.transform, 0, 50);

        panel.choiceArea = Panel("Choices", panel.transform, 0, -150, 600, 200);
        RectTransform choice = Panel("Choice", panel.choiceArea, 0, 0, 600, 50, typeof(Image), typeof(Button), typeof(SurveyButton));
        // The first choice row is kept as the panel's button prototype, and its button is
        // connected to its own Clicked.
        panel.buttonPrototype = choice.GetComponent<SurveyButton>();
        panel.buttonPrototype.choiceText = Label("Choice Text", choice, 0, 0);
        choice.GetComponent<Button>().onClick.AddListener(panel.buttonPrototype.Clicked);

        panel.commodityArea = Panel("Rewards", panel.transform, 0, -250, 600, 60);
        RectTransform reward = Panel("Reward", panel.commodityArea, 0, 0, 200, 50, typeof(SurveyCommodity));
        // The first reward row is kept as the commodity prototype, with its icon to the left of
        // the amount label.
        panel.commodityPrototype = reward.GetComponent<SurveyCommodity>();
        panel.commodityPrototype.icon = Image("Icon", reward, -80, 0, 40, 40);
        panel.commodityPrototype.text = Label("Amount", reward, 20, 0);
        // Reward amounts are shown in green when positive and in red when negative.
        panel.commodityPrototype.positive = Color.green;
        panel.commodityPrototype.negative = Color.red;

        // The return button closes the panel through panel.Close.
        panel.returnButton = Button("Return", panel.transform, 0, -350, "Return to ship", panel.Close);
        return panel;
    }
}
