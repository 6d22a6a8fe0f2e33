using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// A ship built from hex modules. Its systems are components beside it; it lives while its core
/// module, the one at the origin, lives.
/// </summary>
public class Ship : PersistentObject {
    /// <summary>
    /// Health of all modules over their maximum, 0 to 1.
    /// </summary>
    public float hullIntegrity = 1;

    private List<ShipModule> modules;
    private float radius;

    public EngineSystem Engines => GetComponent<EngineSystem>();
    public Reactor Reactor => GetComponent<Reactor>();
    public MissileSystem Missiles => GetComponent<MissileSystem>();
    public Commodities Commodities => GetComponent<Commodities>();
    public StatSystem Stats => GetComponent<StatSystem>();
    public Owner Owner => GetComponent<Owner>();
    public EdgedarTarget EdgedarTarget => GetComponent<EdgedarTarget>();
    public Rigidbody Rigid => GetComponent<Rigidbody>();

    public IList<ShipModule> Modules {
        get {
            if (modules == null) {
                RefreshBuild();
            }
            return modules;
        }
    }

    /// <summary>
    /// World radius of the farthest module.
    /// </summary>
    public float Radius {
        get { return radius * Scale; }
    }

    public float Scale {
        get { return transform.localScale.x; }
        set { transform.localScale = new Vector3(value, value, value); }
    }

    public override bool IsAlive {
        get {
            ShipModule core = GetModuleAt(HexCoordinates.Origin);
            return core != null && core.Health.IsAlive;
        }
    }

    private void Awake() {
        GameWorld.Ships.Add(this);
        RefreshBuild();
    }

    protected override void Start() {
        base.Start();
        RefreshTotalHealth();
    }

    protected override void Update() {
        base.Update();

        // Dies with its core: the engines stop for good.
        if (!IsAlive && Engines.enabled) {
            Engines.enabled = false;
            Debug.Log(name + " destroyed");
        }
    }

    protected override void OnDestroy() {
        base.OnDestroy();
        GameWorld.Ships.Remove(this);
    }

    public ShipModule GetModuleAt(HexCoordinates coordinates) {
        foreach (ShipModule module in Modules) {
            if (module.Coordinates == coordinates) {
                return module;
            }
        }
        return null;
    }

    /// <summary>
    /// Takes the module off the ship; the caller hands it back to its pool.
    /// </summary>
    public void RemoveModule(ShipModule module) {
        Modules.Remove(module);
        module.transform.SetParent(null);
    }

    /// <summary>
    /// After modules were built or removed: the module list and the ship's size follow.
    /// </summary>
    public void RefreshBuild() {
        modules = new List<ShipModule>(GetComponentsInChildren<ShipModule>(true));
        radius = 0;
        foreach (ShipModule module in modules) {
            radius = Mathf.Max(radius, module.transform.localPosition.magnitude + 0.5f);
        }
    }

    public void RefreshTotalHealth() {
        float health = 0;
        float maxHealth = 0;
        foreach (ShipModule module in Modules) {
            health += module.Health.health;
            maxHealth += module.Health.maxHealth;
        }
        hullIntegrity = maxHealth > 0 ? health / maxHealth : 0;

        BurnEffect burnEffect = GetComponentInChildren<BurnEffect>();
        if (burnEffect != null) {
            burnEffect.HealthRatio = hullIntegrity;
        }
    }

    protected override PersistentData NewSaveData() {
        return new ShipData();
    }

    public override PersistentData GetSaveData() {
        var data = (ShipData) base.GetSaveData();
        foreach (ShipModule module in GetComponentsInChildren<ShipModule>(true)) {
            data.modules.Add(new ModuleData() {
                // Module prefabs are named as their modules
                prefabName = module.moduleName,
                x = module.Coordinates.axialX,
                y = module.Coordinates.axialY,
                rotation = module.Rotation
            });
        }
        return data;
    }

    /// <summary>
    /// The modules the ship had are handed back, and the saved ones built through the shipbuilder.
    /// </summary>
    public override void LoadFromData(PersistentData data) {
        base.LoadFromData(data);

        foreach (ShipModule module in GetComponentsInChildren<ShipModule>(true)) {
            RemoveModule(module);
            Shipbuilder.ReturnModuleInstance(module);
        }

        foreach (ModuleData moduleData in ((ShipData) data).modules) {
            ShipModule module = Shipbuilder.BuildModule(this, moduleData.prefabName, new HexCoordinates(moduleData.x, moduleData.y));
            module.Rotation = moduleData.rotation;
        }

        RefreshBuild();
        RefreshTotalHealth();
    }
}
