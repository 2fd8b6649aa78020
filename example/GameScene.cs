using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The host's part: builds in code the scene that Unity would load, every object the scripts look
/// up with the components and values a scene would give them. Art and sound are blank placeholders.
/// </summary>
public static class GameScene
{
    public const float PlanetRadius = 60;
    const int GroundLayer = 8;

    /// <summary>
    /// A point on the planet's great circle ahead of the start (degrees of arc), h above ground.
    /// </summary>
    public static Vector3 At(float degrees, float h = 0, float side = 0)
    {
        float a = degrees * Mathf.Deg2Rad, r = PlanetRadius + h;
        return new Vector3(side, r * (float)System.Math.Cos(a), r * (float)System.Math.Sin(a));
    }

    static GameObject Make(string name, Transform parent, Vector3 localPosition, string tag = "Untagged")
    {
        GameObject go = new GameObject(name) { tag = tag };
        go.transform.parent = parent;
        go.transform.localPosition = localPosition;
        return go;
    }

    static GameObject Place(string name, float degrees, string tag = "Untagged", float side = 0)
    {
        GameObject go = Make(name, null, At(degrees, 0, side), tag);
        go.transform.rotation = Quaternion.Euler(degrees, 0, 0);
        return go;
    }

    static T Add<T>(GameObject go, System.Action<T> set = null) where T : Component, new()
    {
        T c = go.AddComponent<T>();
        set?.Invoke(c);
        return c;
    }

    static AudioClip[] Clips(string name, int count = 2) => Enumerable.Range(1, count).Select(i => new AudioClip { name = name + i }).ToArray();

    static Text Label(string name, Transform parent, string text = "") => Add<Text>(Make(name, parent, Vector3.zero), t => t.text = text);

    public static void Build()
    {
        GameObject planet = Make("Planet", null, Vector3.zero, "Planet");
        planet.layer = GroundLayer;
        Add<SphereCollider>(planet, c => c.radius = PlanetRadius);

        Transform hud = Add<Canvas>(Make("HUD", null, Vector3.zero)).transform;
        Add<Questlog>(Label("QuestLog", hud).gameObject);
        Text score = Label("Score", hud);
        Add<ActivateWhenDone>(Label("AllDone", hud, "All beacons in! Get to the captain's seat!").gameObject);
        Add<HealthUI>(Make("Health", hud, Vector3.zero), h => h.TotalHearts = Enumerable.Range(1, 4).Select(i =>
        {
            GameObject heart = Make("Heart" + i, hud, Vector3.zero);
            Add<Image>(Make("Fill", heart.transform, Vector3.zero));
            return heart;
        }).ToArray());
        Add<DamagedIndicator>(Add<Image>(Make("Damaged", hud, Vector3.zero)).gameObject);
        Add<AimeyScript>(Add<Image>(Make("Crosshair", hud, Vector3.zero), i => i.color = new Color(1, 1, 1, 0)).gameObject);
        Add<GunOverheatHUD>(Add<Slider>(Make("Heat", hud, Vector3.zero)).gameObject, g => g.SizzleClip = new AudioClip { name = "sizzle" });
        Add<FPSCounter2>(Label("FPS", hud).gameObject);
        Add<Signinshowwer>(Label("Welcome", hud, "Not signed in").gameObject);

        GameObject dialog = Make("Dialog", hud, Vector3.zero);
        Add<Animator>(dialog);
        Add<AudioSource>(dialog);
        Add<AudioSource>(dialog);
        Label("Line", dialog.transform);
        Add<DialogController>(dialog, d =>
        {
            d.textbleep = new AudioClip { name = "bleep" };
            d.Clips = new[] { "find", "ships", "zombies", "4left", "3left", "2left", "1left", "he-died", "she-died" }.Select(n => new AudioClip { name = "voice-" + n }).ToArray();
            d.characters = new[] { new Sprite { name = "Captain" }, new Sprite { name = "Engineer" } };
            d.CharImg = Add<Image>(Make("Portrait", dialog.transform, Vector3.zero));
        });

        Transform panels = Make("Panels", hud, Vector3.zero).transform;
        GameObject options = Make("OptionsPanel", panels, Vector3.zero);
        foreach (string pref in new[] { "InvertX", "InvertY" })
        {
            GameObject toggle = Make(pref, options.transform, Vector3.zero);
            Add<Toggle>(toggle);
            Add<SetPlayerprefScript>(toggle, s => s.PlayerprefToSet = pref);
        }
        GameObject stats = Make("StatsPanel", panels, Vector3.zero);
        Add<AudioSource>(stats);
        Add<StatsPanelFiller>(stats, s =>
        {
            s.clip = new AudioClip { name = "type" };
            s.KillsAmount = Label("Kills", stats.transform);
            s.BeaconsAmount = Label("Beacons", stats.transform);
            s.BeaconMult = Label("BeaconMult", stats.transform);
            s.CrewAmount = Label("Crew", stats.transform);
            s.CrewMult = Label("CrewMult", stats.transform);
            s.ScoreAmount = Label("ScoreAmount", stats.transform);
            s.FinalScoreAmount = Label("FinalScore", stats.transform);
        });
        Add<ShowPanels>(panels.gameObject, p =>
        {
            p.optionsPanel = options;
            p.optionsTint = Add<Image>(Make("Tint", panels, Vector3.zero)).gameObject;
            p.menuPanel = Make("Menu", panels, Vector3.zero);
            p.pausePanel = Make("PausePanel", panels, Vector3.zero);
            p.statsPanel = stats;
        });
        foreach (Transform panel in panels.GetComponentsInChildren<Transform>().Where(t => t.parent == panels)) panel.gameObject.SetActive(false);
        Add<GamejoltHandler>(Make("GamejoltHandler", null, Vector3.zero));

        // The crashed ship: score, beacon markers, the drop-off point, the hull to finish at and the crew seats.
        GameObject ship = Place("Ship", 0);
        Add<ScoreManager>(ship, s => s.scoretxt = score);
        GameObject indicator = Make("Indicator", null, Vector3.zero);
        Engine.MakePrefab(indicator);
        Add<IndicatorScript>(ship, i => i.IndicatorPrefab = indicator);
        GameObject dropOff = Place("DropOff", -5, "Finish");
        dropOff.transform.parent = ship.transform;
        Add<SphereCollider>(dropOff, c => { c.radius = 1.5f; c.center = new Vector3(0, 1, 0); });
        Add<BeaconAcceptPoint>(dropOff);
        GameObject hull = Place("Hull", 0, "GameController", 4);
        hull.transform.parent = ship.transform;
        Add<SphereCollider>(hull, c => { c.radius = 2; c.center = new Vector3(0, 1.5f, 0); });
        for (int i = 0; i < 3; i++)
        {
            GameObject seat = Make("P" + i, ship.transform, new Vector3(-3, 0, i - 1));
            Add<Animator>(seat);
            Add<SittingSpacemanRandomizer>(seat);
        }

        GameObject projectile = Projectile();
        GameObject crew2 = Player("Crew2", 4, null, projectile);
        GameObject crew1 = Player("Crew1", 2, crew2, projectile);
        GameObject player = Player("Player", 3, crew1, projectile);
        player.GetComponent<PlayerScript>().IsOriginal = true;
        Engine.MakePrefab(projectile);
        Engine.MakePrefab(crew1);
        Engine.MakePrefab(crew2);
        // The body carries the camera's yaw, the pivot its pitch; a death hands the pivot on to the next body.
        GameObject camera = Make("Camera", Make("Pivot", player.transform, new Vector3(0, 1.25f, 0)).transform, new Vector3(0, 3, -6));
        Add<AudioSource>(camera);
        Add<CameraScript>(camera);

        float[] beacons = { 15, 28, 45, 65, 120 };
        for (int i = 0; i < beacons.Length; i++)
        {
            GameObject beacon = Place("Beacon" + (i + 1), beacons[i], "Beacon");
            Add<Rigidbody>(beacon);
            Add<BoxCollider>(beacon, b => { b.size = new Vector3(0.5f, 1, 0.5f); b.center = new Vector3(0, 0.5f, 0); });
            Add<SphereGravity>(beacon, s => s.LockRotation = true);
            Make("BeaconLight", beacon.transform, new Vector3(0, 1, 0));
        }

        Mesh helmet1 = new Mesh { name = "Helmet1" }, helmet2 = new Mesh { name = "Helmet2" };
        foreach ((float degrees, float side) in new[] { (35f, 14f), (38f, 17f), (41f, 14f) }) Zombie(degrees, side, helmet1, helmet2);
        Add<ZombieSpawn>(Place("ZombieSpawn1", 22, "Untagged", 9));
        Add<ZombieSpawn>(Place("ZombieSpawn2", 30, "Untagged", -9));

        GameObject station = Place("Station", 90);
        Add<SphereCollider>(station, c => { c.isTrigger = true; c.radius = 3; c.center = new Vector3(0, 1, 0); });
        Shader normal = new Shader { name = "Standard" }, transparent = new Shader { name = "Transparent" };
        GameObject outside = Make("Outside", station.transform, Vector3.zero);
        Add<MeshRenderer>(outside, r => r.sharedMaterials = new[] { new Material(normal) { name = "Hull" } });
        Add<SpaceStationScript>(station, s =>
        {
            s.Outside = outside;
            s.Inside = Make("Inside", station.transform, Vector3.zero);
            s.NormalShader = normal;
            s.TransperantShader = transparent;
        });

        // Scenery: the scheme is made as the editor makes it, from a vertex-coloured mesh.
        Color grey = new Color(0.5f, 0.5f, 0.5f), brown = new Color(0.4f, 0.25f, 0.1f), moss = new Color(0.2f, 0.6f, 0.2f, 0.5f);
        Mesh rock = new Mesh { name = "Rock", colors = new[] { grey, grey, brown, moss } };
        ColorScheme scheme = new ColorScheme { name = "RockScheme", MeshToAnalyze = rock };
        scheme.AnalyzeMesh();
        foreach (ColorSchemeItem item in scheme.MeshColors)
        {
            Color c = item.Basecolor;
            item.RandomColors = new[] { c, new Color(c.r / 2, c.g / 2, c.b / 2), new Color(c.r, c.g / 2, c.b) };
        }
        for (int i = 1; i <= 2; i++)
        {
            GameObject r = Place("Rock" + i, -10 * i, "Untagged", 6);
            Add<MeshFilter>(r, f => f.sharedMesh = rock);
            Add<RuntimeColorSchemeRandomizer>(r, c => c.ColorScheme = scheme);
        }
        GameObject crater = Place("Crater", 10, "Untagged", -8);
        Add<MeshFilter>(crater, f => f.sharedMesh = new Mesh { name = "Crater", colors = new[] { grey, brown, grey, brown } });
        Add<DesaturateAndDarkSpots>(crater);
        Add<SlowRotatePls>(Make("Moon", null, new Vector3(0, 150, 0)));
    }

    static GameObject Projectile()
    {
        GameObject p = Make("Projectile", null, Vector3.zero);
        Add<SphereCollider>(p, c => { c.isTrigger = true; c.radius = 0.15f; });
        Add<Rigidbody>(p, r => r.useGravity = false);
        Add<AudioSource>(p);
        GameObject particles = Make("Particles", p.transform, Vector3.zero);
        Add<ParticleSystem>(particles);
        particles.SetActive(false);
        GameObject lights = Make("Lights", p.transform, Vector3.zero);
        Add<Light>(lights);
        Add<AudioSource>(lights);
        Add<ProjectileScript>(p, s => { s.Particles = particles; s.Lights = lights; s.layermask = 1 << GroundLayer; s.clip = new AudioClip { name = "shot" }; s.clip2 = new AudioClip { name = "impact" }; });
        return p;
    }

    static GameObject Player(string name, int health, GameObject next, GameObject projectile)
    {
        GameObject p = Place(name, 0, "Player");
        Add<Rigidbody>(p, r => r.mass = 2);
        Add<SphereGravity>(p, s => s.LockRotation = true);
        Add<SphereCollider>(p, c => c.center = new Vector3(0, 0.5f, 0));
        Add<AudioSource>(p);
        Add<AudioListener>(p);
        GameObject graphics = Make("graphics", p.transform, Vector3.zero);
        Add<Animator>(graphics);
        Add<FootstepScript>(graphics, f => f.Step = new AudioClip { name = "step" });
        GameObject muzzle = Make("ProjectileExcretionPoint", graphics.transform, new Vector3(0.3f, 1, 0.5f));
        Add<ParticleSystem>(muzzle);
        Add<PlayerScript>(p, s =>
        {
            s.Health = health;
            s.NextPlayerPrefab = next;
            s.ProjPrefab = projectile;
            s.graphics = graphics;
            s.ProjectileExcretionPoint = muzzle.transform;
            s.BeaconAttachPoint = Make("BeaconAttachPoint", graphics.transform, new Vector3(0, 1, -0.5f)).transform;
            s.layermask = 1 << GroundLayer;
            s.jumps = Clips("jump");
            s.hits = Clips("hit");
            s.OverheatSound = new AudioClip { name = "overheat" };
        });
        return p;
    }

    static void Zombie(float degrees, float side, Mesh helmet1, Mesh helmet2)
    {
        GameObject z = Place("Zombie", degrees, "Enemy", side);
        Add<SphereCollider>(z, c => c.isTrigger = true);
        Add<SphereCollider>(z, c => { c.radius = 1; c.center = new Vector3(0, 1, 0); });
        Add<Rigidbody>(z, r => r.mass = 2);
        Add<SphereGravity>(z, s => s.LockRotation = true);
        Add<AudioSource>(z);
        GameObject graphics = Make("ZombieGraphics", z.transform, Vector3.zero);
        Add<Animator>(graphics);
        GameObject helmet = Make("Helmet", graphics.transform, new Vector3(0, 1.8f, 0));
        Add<MeshFilter>(helmet);
        Add<ZombieScript>(z, s =>
        {
            s.graphics = graphics;
            s.Helmet = helmet;
            s.Helmet1 = helmet1;
            s.Helmet2 = helmet2;
            s.layermask = 1 << GroundLayer;
            s.AttackClips1 = Clips("zombie-attack-a");
            s.AttackClips2 = Clips("zombie-attack-b");
            s.WakeupClips1 = Clips("zombie-wake-a");
            s.WakeupClips2 = Clips("zombie-wake-b");
            s.IdleClips1 = Clips("zombie-idle-a");
            s.IdleClips2 = Clips("zombie-idle-b");
            s.HitClips1 = Clips("zombie-hit-a");
            s.HitClips2 = Clips("zombie-hit-b");
            s.DeathClips1 = Clips("zombie-death-a");
            s.DeathClips2 = Clips("zombie-death-b");
        });
    }
}
