/*
 * Drives the loaded scene through scripted input steps and frame counts, then checks movement,
 * camera, gun, zombies, beacons, deaths, dialog, sign-in, menus, station fading, colours and
 * screen tools. The checks read components, PlayerPrefs, UI widgets and the clip lists that
 * AudioSources record. Each test starts from the scene that SceneTest's constructor loads, so no
 * progress carries over between tests. Player is read afresh from PlayerScript.instance, which
 * matters once a death replaces it.
 */
using GameJolt.API;
using GameJolt.API.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// One test for each thing the game offers a player, played on the example's scene.
/// </summary>
public class PlayTests : SceneTest
{
    [Fact]
    public void WalkAndJump()
    {
        // The start is captured before moving, so the distance measures only the 60 forward
        // frames.
        Vector3 start = Player.transform.position;
        Animator anim = Player.graphics.GetComponent<Animator>();
        Game.Play("60 Vertical=1");
        // About 10 units over 60 frames, or one unit per six frames, with half a unit allowed
        // either way.
        Assert.InRange(Vector3.Distance(start, Player.transform.position), 9.5f, 10.5f);
        // Compared to two decimal places, so a Vel of 0.996 still passes.
        Assert.Equal(1, anim.GetFloat("Vel"), 2);
        Game.Play("30 Horizontal=1");
        // A dot product above 0.9 means the model's forward lies within about 26 degrees of the
        // body's local +x axis.
        Assert.True(Vector3.Dot(Player.graphics.transform.forward, Player.transform.TransformDirection(new Vector3(1, 0, 0))) > 0.9f);
        Game.Play("1 Jump", "10");
        // Position magnitude is compared with the planet radius, so the body has to be more than
        // 0.3 above it while InAir is set.
        Assert.True(anim.GetBool("InAir") && Player.transform.position.magnitude > GameScene.PlanetRadius + 0.3f);
        Assert.True(Played(Player, "jump"));
        // Landing may take up to 120 frames, and Until returns false if InAir never clears.
        Assert.True(Until(() => !anim.GetBool("InAir"), 120));
        // The same 116 feeds both the spot's position and the x-axis rotation that Teleport
        // applies.
        Teleport(Player.transform, GameScene.At(116), 116);
        Assert.True(Until(() => Line.StartsWith("Woah... What happened to those spaceships?")));
    }

    [Fact]
    public void CameraFollowsTurnsPitchesAndAims()
    {
        // The camera's parent carries pitch, and that pivot's parent carries yaw, as the two angle
        // checks below read them.
        Transform pivot = CameraScript.instance.transform.parent;
        Game.Play("30 Mouse_X=1", "30 Mouse_Y=1");
        // Yaw ends between 47 and 51 degrees after the horizontal mouse frames.
        Assert.InRange(pivot.parent.localEulerAngles.y, 47, 51);
        // Euler angles wrap into 0–360, so 350 is a pitch of −10 degrees.
        Assert.Equal(350, pivot.localEulerAngles.x, 1);
        // The pivot must sit 1.25 units along the player's up vector, within 0.01.
        Assert.True(Vector3.Distance(pivot.position, Player.transform.position + Player.transform.up * 1.25f) < 0.01f);
        Game.Play("60 Fire2");
        // Holding Fire2 sets ExtraZoomed and fades the crosshair in past alpha 0.99.
        Assert.True(CameraScript.instance.ExtraZoomed && Find<Image>("Crosshair").color.a > 0.99f);
        // The empty step releases Fire2, and the crosshair must fade below alpha 0.01.
        Game.Play("60");
        Assert.True(Find<Image>("Crosshair").color.a < 0.01f);
        Assert.True(Cursor.lockState == CursorLockMode.Locked && !Cursor.visible);
    }

    [Fact]
    public void ShootingHeatsTheGunUntilItOverheats()
    {
        // Five aim-only frames, then 30 frames of firing, must leave exactly two live projectiles
        // and a heat slider between 10 and 20.
        Game.Play("5 Fire2", "30 Fire2 Fire1");
        Assert.Equal(2, Object.FindObjectsOfType<ProjectileScript>().Length);
        Assert.InRange(Find<Slider>("Heat").value, 10, 20);
        // Overheating is allowed up to 400 frames, and it turns on emission at the excretion point
        // and plays sizzle on the camera's source.
        Assert.True(Until(() => Player.Overheated, 400) && Player.ProjectileExcretionPoint.GetComponent<ParticleSystem>().enableEmission);
        Assert.True(Played(CameraScript.instance, "sizzle"));
        // Firing while overheated plays the overheat clip from the beacon attach point's source.
        Game.Play("20 Fire2 Fire1");
        Assert.True(Played(Player.BeaconAttachPoint, "overheat"));
        Game.Play("1");
        // Cooling clears the flag and turns the emission back off.
        Assert.True(Until(() => !Player.Overheated, 400) && !Player.ProjectileExcretionPoint.GetComponent<ParticleSystem>().enableEmission);
        // The pitch-down steps come before one shot whose impact leaves exactly one unparented
        // Light, with its impact clip and intensity under 1, and one unparented ParticleSystem.
        Game.Play("30 Mouse_Y=-1", "5 Fire2", "1 Fire2 Fire1", "10 Fire2");
        Light impact = Object.FindObjectsOfType<Light>().Single(l => l.transform.parent == null);
        Assert.True(Played(impact, "impact") && impact.intensity < 1);
        Assert.Single(Object.FindObjectsOfType<ParticleSystem>(), p => p.transform.parent == null);
        // After 80 more frames, no root-level Lights or Particles object may remain.
        Game.Play("80 Fire2");
        Assert.DoesNotContain(Object.FindObjectsOfType<Transform>(), t => t.parent == null && (t.gameObject.name == "Lights" || t.gameObject.name == "Particles"));
    }

    [Fact]
    public void ZombiesGroanWakeChaseAndBite()
    {
        ZombieScript zombie = Object.FindObjectsOfType<ZombieScript>()[0];
        // Before the player comes near, the zombie only groans, within 600 frames, and has no
        // target.
        Assert.True(Until(() => Played(zombie, "zombie-idle"), 600));
        Assert.Null(zombie.target);
        // The player is placed four units in front of the zombie, tilted 35 degrees.
        Teleport(Player.transform, zombie.transform.position + zombie.transform.forward * 4, 35);
        Game.Play("5");
        // Every zombie, not only the one approached, must target the player within five frames.
        Assert.All(Object.FindObjectsOfType<ZombieScript>(), z => Assert.Equal(Player.transform, z.target));
        Assert.True(Played(zombie, "zombie-wake") && zombie.graphics.GetComponent<Animator>().GetBool("StandUp"));
        Assert.True(Until(() => Line.StartsWith("Holy crap! Zombies?!"), 300));
        // A bite must bring Health below 3 within 300 frames.
        Assert.True(Until(() => Player.Health < 3, 300));
    }

    [Fact]
    public void BeaconIsCarriedToTheDropOffAndScored()
    {
        // 92 forward frames reach Beacon1, which becomes the carried beacon.
        Game.Play("92 Vertical=1", "1");
        Assert.Equal("Beacon1", Player.Beacon.name);
        // A carried beacon is parented to the attach point, and exactly one indicator is listed
        // while carrying.
        Assert.Equal(Player.BeaconAttachPoint, Player.Beacon.transform.parent);
        Assert.Single(IndicatorScript.instance.Indicators);
        Assert.True(Until(() => Line == "Nice! Now head back to our spaceship and then get the rest of them!", 300));
        // 170 backward frames reach the drop-off, where one delivery adds 1000 points, sets the
        // quest log to 1/5 and clears the carried beacon.
        Game.Play("170 Vertical=-1");
        Assert.Equal(1000, ScoreManager.instance.Score);
        Assert.Equal("QuestLog\n--------\nBeacons: 1/5", Questlog.instance.txt.text);
        Assert.Null(Player.Beacon);
        // The indicators then grow to 4 within 60 frames.
        Assert.True(Until(() => IndicatorScript.instance.Indicators.Count == 4, 60));
        Assert.True(Until(() => Line == "Nice! Only 4 beacons left! Keep going!", 200));
    }

    [Fact]
    public void DeathBringsTheNextCrewMember()
    {
        // The first player is kept because Player follows PlayerScript.instance, which moves to
        // the replacement.
        PlayerScript first = Player;
        // These steps must cost the first player health within the next 120 frames.
        Game.Play("59", "280 Vertical=1", "90 Horizontal=1");
        Assert.True(Until(() => first.Health < 3, 120));
        Game.Play("3");
        // Three frames on, the Damaged overlay is visible and the hit clip has played.
        Assert.True(Find<Image>("Damaged").color.a > 0 && Played(first, "hit"));
        // The replacement arrives within 200 frames, and one death stores Deaths 1 and LivesMult
        // 2.
        Assert.True(Until(() => Player != first, 200));
        Assert.Equal(1, PlayerPrefs.GetInt("Deaths"));
        Assert.Equal(2, ScoreManager.instance.LivesMult);
        // The dead body keeps its animator in Dead but loses its PlayerScript, while the new
        // player is a Crew1 clone standing at GameScene.At(0).
        Assert.True(first.graphics.GetComponent<Animator>().GetBool("Dead") && first.GetComponent<PlayerScript>() == null);
        Assert.Equal("Crew1(Clone)", Player.gameObject.name);
        Assert.True(Vector3.Distance(Player.transform.position, GameScene.At(0)) < 0.1f);
        // The camera target, the camera rig's parent and every zombie's target all switch to the
        // new player.
        Assert.Equal(Player.transform, CameraScript.instance.Target);
        Assert.Equal(Player.transform, CameraScript.instance.transform.parent.parent);
        Assert.All(Object.FindObjectsOfType<ZombieScript>(), z => Assert.Equal(Player.transform, z.target));
        // The carried beacon is dropped, left unparented and non-kinematic.
        Assert.Null(GameObject.Find("Beacon1").transform.parent);
        Assert.False(GameObject.Find("Beacon1").GetComponent<Rigidbody>().isKinematic);
        Game.Play("2");
        // Two frames later, seat P1 is gone and P2 remains, two of four hearts show, the portrait
        // is the Engineer and the death voice plays.
        Assert.True(GameObject.Find("P1") == null && GameObject.Find("P2") != null);
        Assert.Equal(new[] { true, true, false, false }, HealthUI.instance.TotalHearts.Select(h => h.activeSelf));
        Assert.Equal("Engineer", Find<Image>("Portrait").sprite.name);
        Assert.True(Played(DialogController.instance, "voice-he-died"));
        PlayerScript second = Player;
        // Damage equal to the remaining health kills, and the extra point on the already dead
        // player must not count again: Deaths reaches 2, not 3, and one PlayerScript remains.
        second.TakeDamage(second.Health);
        second.TakeDamage(1);
        Game.Play("1");
        Assert.Equal(2, PlayerPrefs.GetInt("Deaths"));
        Assert.Single(Object.FindObjectsOfType<PlayerScript>());
    }

    [Fact]
    public void TheShipEndsTheRunWithAllBeacons()
    {
        // Plays the example's winning run, with Alice queued at the console prompt.
        string log = Run("win.txt", "Alice\n");
        // The single post is 20200 points: ScoreAmount 5050 times BeaconMult 2 times CrewMult 2,
        // as the stats panel below shows.
        Assert.Equal(("Alice", 20200, "20200 Points!", 0, "Spawned 2 Zombies and killed 1 Zombies"), Scores.Posted.Single());
        Assert.Contains("Score Add Successful.", log);
        string[] stats = { "Kills", "Beacons", "BeaconMult", "Crew", "CrewMult", "ScoreAmount", "FinalScore" };
        Assert.Equal(new[] { "1", "5/5", "X2", "2/3", "X2", "5050", "20200" }, stats.Select(s => Find<Text>(s).text));
        // A finished run stops time and frees the cursor.
        Assert.True(Time.timeScale == 0 && Cursor.visible && Cursor.lockState == CursorLockMode.None);
    }

    [Fact]
    public void DialogTypesSpeaksAndPopsDown()
    {
        Animator anim = DialogController.instance.GetComponent<Animator>();
        // After 10 frames the line is still being typed, at 1 to 19 characters, and the popup flag
        // is set.
        Game.Play("10");
        Assert.True(Line.Length > 0 && Line.Length < 20 && anim.GetBool("DialogPopup"));
        Assert.True(Played(DialogController.instance, "voice-find"));
        Assert.Equal("Captain", Find<Image>("Portrait").sprite.name);
        // The full line appears within 200 frames.
        Assert.True(Until(() => Line == "Find the 5 beacons so we can get the hell out of here!", 200));
        // Once DialogPopdown is cleared by hand, it must stay clear for 240 frames and be set
        // again within the next 15.
        anim.SetBool("DialogPopdown", false);
        Game.Play("240");
        Assert.False(anim.GetBool("DialogPopdown"));
        Game.Play("15");
        Assert.True(anim.GetBool("DialogPopdown"));
    }

    [Fact]
    public void SignInGreetsAndScoresPost()
    {
        // Sign-in reads the name from the console, so the name is queued before clicking.
        Console.SetIn(new StringReader("Alice\n"));
        Game.Play("click GamejoltHandler ShowSignin");
        Assert.Equal("Welcome, Alice", Find<Text>("Welcome").text);
        // Replacing CurrentUser directly shows in the greeting within 61 frames.
        MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser = new User { Name = "Bob" };
        Game.Play("61");
        Assert.Equal("Welcome, Bob", Find<Text>("Welcome").text);
        // The posted tuple holds user, score, caption, zero and a zombie summary, and nothing was
        // spawned or killed here.
        GamejoltHandler.instance.PostScore(42);
        Assert.Equal(("Bob", 42, "42 Points!", 0, "Spawned 0 Zombies and killed 0 Zombies"), Scores.Posted.Single());
        // After a reload the handler must be the same instance, with no duplicate created.
        GamejoltHandler handler = GamejoltHandler.instance;
        Game.Load();
        Game.Play("1");
        Assert.Same(handler, GamejoltHandler.instance);
        Assert.Single(Object.FindObjectsOfType<GamejoltHandler>());
    }

    [Fact]
    public void PanelsShowAndHideAndTogglesStorePrefs()
    {
        // A stored -1 shows as a ticked InvertX, and InvertY, left unset here, shows unticked.
        PlayerPrefs.SetInt("InvertX", -1);
        Game.Play("click Panels ShowOptionsPanel");
        Assert.True(GameObject.Find("OptionsPanel") && GameObject.Find("Tint"));
        Assert.True(Find<Toggle>("InvertX").isOn);
        Assert.False(Find<Toggle>("InvertY").isOn);
        // Setting a toggle to false stores 1, and setting it to true stores -1.
        Game.Play("click InvertX SetPlayerPref false", "click InvertY SetPlayerPref true");
        Assert.Equal(1, PlayerPrefs.GetInt("InvertX"));
        Assert.Equal(-1, PlayerPrefs.GetInt("InvertY"));
        Game.Play("click Panels HideOptionsPanel");
        // Hiding options also hides the shared Tint.
        Assert.True(!GameObject.Find("OptionsPanel") && !GameObject.Find("Tint"));
        Game.Play("click Panels ShowPausePanel", "click Panels ShowMenu");
        // The pause panel and menu can be shown together.
        Assert.True(GameObject.Find("PausePanel") && GameObject.Find("Tint") && GameObject.Find("Menu"));
        Game.Play("click Panels HidePausePanel", "click Panels HideMenu", "click Panels ShowStatsPanel");
        Assert.True(!GameObject.Find("PausePanel") && !GameObject.Find("Menu") && GameObject.Find("StatsPanel"));
        Game.Play("click Panels HideStatsPanel");
        // Hiding the stats panel also removes Tint.
        Assert.True(!GameObject.Find("StatsPanel") && !GameObject.Find("Tint"));
    }

    [Fact]
    public void StationFadesWhileInside()
    {
        // The hull's first material is watched for shader and alpha changes.
        Material hull = Find<MeshRenderer>("Outside").materials[0];
        Teleport(Player.transform, GameScene.At(90), 90);
        Game.Play("60");
        // Inside the station the camera zooms and the hull switches to the Transparent shader at
        // alpha 0.05–0.1, with the camera within 0.05 of ZoomedOffset.
        Assert.True(CameraScript.instance.Zoomed && hull.shader.name == "Transparent");
        Assert.InRange(hull.color.a, 0.05f, 0.1f);
        Assert.True(Vector3.Distance(CameraScript.instance.transform.localPosition, CameraScript.instance.ZoomedOffset) < 0.05f);
        Teleport(Player.transform, GameScene.At(0), 0);
        Game.Play("40");
        // Leaving restores the Standard shader and full alpha within 40 frames.
        Assert.True(!CameraScript.instance.Zoomed && hull.color.a >= 1 && hull.shader.name == "Standard");
        // With Destroyed set, entering still zooms the camera, but the hull stays opaque.
        Find<SpaceStationScript>("Station").Destroyed = true;
        Teleport(Player.transform, GameScene.At(90), 90);
        Game.Play("60");
        Assert.True(CameraScript.instance.Zoomed && hull.color.a >= 1 && hull.shader.name == "Standard");
    }

    [Fact]
    public void ColourSchemesRecolourAndDarken()
    {
        ColorScheme scheme = Find<RuntimeColorSchemeRandomizer>("Rock1").ColorScheme;
        Assert.Equal(3, scheme.MeshColors.Count);
        Color[] rock = Find<MeshFilter>("Rock2").mesh.colors;
        // Rock2's first two vertices take entry 0's chosen colour and the third takes entry 1's,
        // while the fourth keeps entry 2's base colour.
        for (int i = 0; i < 3; i++) Assert.Equal(scheme.MeshColors[i == 2 ? 1 : 0].ChosenColor, rock[i]);
        Assert.Equal(scheme.MeshColors[2].Basecolor, rock[3]);
        Color[] crater = Find<MeshFilter>("Crater").mesh.colors;
        // Crater vertices alternate between two starting colours, so i % 2 picks each vertex's
        // original green.
        Color[] before = { new Color(0.5f, 0.5f, 0.5f), new Color(0.4f, 0.25f, 0.1f) };
        for (int i = 0; i < 4; i++)
        {
            float scale = crater[i].g / before[i % 2].g;
            // Each green is scaled by 0.81, 0.405 or 0.2025, and alpha carries the same factor: a
            // green of 0.25 scaled by 0.405 reads 0.10125, with alpha 0.405.
            Assert.Contains(new[] { 0.81f, 0.405f, 0.2025f }, s => Math.Abs(s - scale) < 0.001f);
            Assert.Equal(scale, crater[i].a, 3);
        }
        // One mesh is shared by four bodies, two randomised and two darkened.
        Mesh shared = new Mesh { colors = new[] { scheme.MeshColors[0].Basecolor } };
        for (int i = 0; i < 4; i++)
        {
            GameObject body = new GameObject("Body");
            // Components are added while the object is inactive, so the scheme is assigned before
            // the object wakes.
            body.SetActive(false);
            SkinnedMeshRenderer skin = body.AddComponent<SkinnedMeshRenderer>();
            skin.sharedMesh = shared;
            if (i < 2) body.AddComponent<RuntimeColorSchemeRandomizer>().ColorScheme = scheme;
            else body.AddComponent<DesaturateAndDarkSpots>();
            body.SetActive(true);
            Game.Play("1");
            // The shared mesh keeps its base colour and each renderer ends with its own mesh, so
            // recolouring works on a copy.
            Assert.Equal(scheme.MeshColors[0].Basecolor, shared.colors[0]);
            Assert.NotSame(shared, skin.sharedMesh);
        }
    }

    [Fact]
    public void FpsCounterShowsRateAndScreen()
    {
        Game.Play("35");
        // After 35 frames the counter shows the rate to two decimals and the screen size, in blue
        // at 60 FPS.
        Assert.Equal("60.00 FPS 1920x1080", Find<Text>("FPS").text);
        Assert.Equal(Color.blue, Find<Text>("FPS").color);
    }

    [Fact]
    public void ScreenshotHidesTheCanvasForAFrame()
    {
        File.Delete("SS0.png");
        // The P key hides HUD for the capture frame.
        Game.Play("1 P");
        Assert.False(GameObject.Find("HUD"));
        Game.Play("1");
        // One frame later SS0.png exists and the SS counter reads 1.
        Assert.True(File.Exists("SS0.png") && PlayerPrefs.GetInt("SS") == 1);
        Assert.Equal(new byte[] { 137, 80, 78, 71 }, File.ReadAllBytes("SS0.png").Take(4));
        Game.Play("1");
        // One more frame brings HUD back.
        Assert.True(GameObject.Find("HUD"));
    }

    [Fact]
    public void AmbientSpinsSeatsAndSteps()
    {
        // Over 299 frames the moon yaws to 10 degrees, and both seats' animators set Switch.
        Game.Play("299");
        Assert.Equal(10, GameObject.Find("Moon").transform.eulerAngles.y, 1);
        Assert.True(Find<Animator>("P1").GetBool("Switch") && Find<Animator>("P2").GetBool("Switch"));
        // A step event on graphics plays the step clip, with pitch between 0.9 and 1.1.
        Game.Play("click graphics DoStep");
        Assert.True(Played(Player, "step"));
        Assert.InRange(Player.GetComponent<AudioSource>().pitch, 0.9f, 1.1f);
    }
}
