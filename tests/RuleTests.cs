/*
 * Checks the limits and branches of play against the same freshly loaded scene. It covers beacon
 * carrying and scoring, end-of-run multipliers, the overheat lockout, once-only and muted dialog,
 * sign-in and posting with nobody signed in, inverted pitch, zombie respawns, synchronised colours
 * and FPS colour bands. Several tests set ScoreManager fields, PlayerPrefs or the current user
 * directly, to reach a branch without playing up to it.
 */
using GameJolt.API;
using GameJolt.API.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The rules, branches and error paths that the game's play rests on.
/// </summary>
public class RuleTests : SceneTest
{
    [Fact]
    public void OneBeaconAtATimeAndOneDeliveryScoresOnce()
    {
        // While Beacon1 is carried, walking on must leave Beacon2 unparented.
        Game.Play("92 Vertical=1", "130 Vertical=1");
        Assert.Equal("Beacon1", Player.Beacon.name);
        Assert.Null(GameObject.Find("Beacon2").transform.parent);
        // Leaving and re-entering the drop-off repeats the visit, yet only one beacon and 1000
        // points count.
        Game.Play("300 Vertical=-1", "20 Vertical=1", "30 Vertical=-1");
        Assert.Equal(1, ScoreManager.instance.BeaconsGotten);
        Assert.Equal(1000, ScoreManager.instance.Score);
    }

    [Fact]
    public void TheShipNeedsFiveBeaconsAndScoresByDeaths()
    {
        // A user is set so that the later win can post.
        MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser = new User { Name = "Alice" };
        // Touching the ship without five beacons posts nothing and shows no stats.
        Game.Play("30 Horizontal=1");
        Assert.Empty(Scores.Posted);
        Assert.False(GameObject.Find("StatsPanel"));
        // With 5 beacons, 3000 points and 2 stored deaths, the post is 9000, three times the
        // score, and CrewMult reads X1.
        ScoreManager.instance.BeaconsGotten = 5;
        ScoreManager.instance.Score = 3000;
        PlayerPrefs.SetInt("Deaths", 2);
        Game.Play("30 Horizontal=-1", "40 Horizontal=1");
        Assert.Equal(9000, Scores.Posted.Single().Score);
        Assert.True(Until(() => Time.timeScale == 0));
        Assert.Equal("9000", Find<Text>("FinalScore").text);
        Assert.Equal("X1", Find<Text>("CrewMult").text);
    }

    [Fact]
    public void TheLastDeathScoresByFourLessDeathsAndStopsTheZombies()
    {
        // The losing run, with Bob at the prompt, posts 1000 and shows both multipliers as X-.
        string log = Run("lose.txt", "Bob\n");
        Assert.Equal(("Bob", 1000), (Scores.Posted.Single().User, Scores.Posted.Single().Score));
        Assert.Contains("Score Add Successful.", log);
        Assert.Equal(new[] { "1/5", "X-", "0/3", "X-", "1000" }, new[] { "Beacons", "BeaconMult", "Crew", "CrewMult", "FinalScore" }.Select(s => Find<Text>(s).text));
        // After the last death every zombie is left without a target.
        Assert.All(Object.FindObjectsOfType<ZombieScript>(), z => Assert.Null(z.target));
    }

    [Fact]
    public void OverheatRefusesShotsUntilHeatIsBelowTen()
    {
        Game.Play("5 Fire2", "1 Fire2 Fire1");
        Assert.True(Until(() => Player.Overheated, 400));
        int shots = Object.FindObjectsOfType<ProjectileScript>().Length;
        // Heat drops below 12 while the flag stays on, and no projectile spawns in that time.
        Assert.True(Until(() => GunOverheatHUD.instance.OverheatAmount < 12, 400));
        Assert.True(Player.Overheated);
        Assert.Equal(shots, Object.FindObjectsOfType<ProjectileScript>().Length);
        Game.Play("30 Fire2 Fire1");
        Assert.False(Player.Overheated);
        // Shots resume only once the flag has cleared.
        Assert.True(Object.FindObjectsOfType<ProjectileScript>().Length > shots);
    }

    [Fact]
    public void OnceOnlyLinesSayOnceAndBleepsStandInForVoices()
    {
        DialogController dialog = DialogController.instance;
        // The voice is the controller's own source, and the bleeps are the second source that
        // GetComponentsInChildren returns.
        AudioSource voice = dialog.GetComponent<AudioSource>(), bleeps = dialog.GetComponentsInChildren<AudioSource>()[1];
        // Each once-only line is asked for twice, ten frames apart, yet each voice clip plays only
        // once.
        dialog.HolyCrapZombo();
        dialog.WhatHappenedToShips();
        Game.Play("10");
        dialog.HolyCrapZombo();
        dialog.WhatHappenedToShips();
        Game.Play("10");
        Assert.Single(voice.played, c => c.name == "voice-zombies");
        Assert.Single(voice.played, c => c.name == "voice-ships");
        Game.Play("400");
        // While muted, the voice volume is 0 and one bleep plays per character of the finished
        // line, even though the line was asked for twice.
        dialog.mute = true;
        dialog.NiceBringBack();
        dialog.NiceBringBack();
        Assert.True(Until(() => Line == "Nice! Now head back to our spaceship and then get the rest of them!"));
        Assert.Equal(0, voice.volume);
        Assert.Equal(Line.Length, bleeps.played.Count);
        // Reaching five beacons brings the all-beacons line, after which NotLastBeacon adds no
        // clip.
        ScoreManager.instance.BeaconsGotten = 5;
        Assert.True(Until(() => Line == "Alright! You got all the beacons! Now get in the captain's seat and let's get out of here!"));
        int said = voice.played.Count + bleeps.played.Count;
        dialog.NotLastBeacon();
        Game.Play("10");
        Assert.Equal(said, voice.played.Count + bleeps.played.Count);
    }

    [Fact]
    public void SignInAndScorePostFailWithNobody()
    {
        // With no console input the sign-in leaves nobody signed in.
        Console.SetIn(new StringReader(""));
        Game.Play("click GamejoltHandler ShowSignin");
        Assert.Equal("Not signed in", Find<Text>("Welcome").text);
        TextWriter output = Console.Out;
        StringWriter log = new StringWriter();
        // Output is captured only around PostScore and restored before asserting.
        Console.SetOut(log);
        GamejoltHandler.instance.PostScore(5);
        Console.SetOut(output);
        // With no user, PostScore logs failure and records nothing.
        Assert.Contains("Score Add Failed.", log.ToString());
        Assert.Empty(Scores.Posted);
    }

    [Fact]
    public void InvertPrefsTurnThePitchTheOtherWay()
    {
        // InvertY reads 1 right after loading, and 30 frames at 0.2 pitch to 350, that is −10.
        Assert.Equal(1, PlayerPrefs.GetInt("InvertY"));
        Transform pivot = CameraScript.instance.transform.parent;
        Game.Play("30 Mouse_Y=0.2");
        Assert.Equal(350, pivot.localEulerAngles.x, 1);
        // After ticking InvertY it stores -1, and 60 frames of the same input carry pitch to +10
        // instead of further down.
        Game.Play("click Panels ShowOptionsPanel", "click InvertY SetPlayerPref true", "60 Mouse_Y=0.2");
        Assert.Equal(-1, PlayerPrefs.GetInt("InvertY"));
        Assert.Equal(10, pivot.localEulerAngles.x, 1);
    }

    [Fact]
    public void AKilledZombieLeavesTwoAwakeOnesAtSpawnPoints()
    {
        ZombieScript zombie = Object.FindObjectsOfType<ZombieScript>()[0];
        // Three damage kills the zombie, which is gone a frame later, adding one kill, 50 points
        // and two spawned zombies.
        zombie.TakeDamage(3);
        Game.Play("1");
        Assert.False(zombie);
        Assert.Equal(1, PlayerPrefs.GetInt("Kills"));
        Assert.Equal(2, PlayerPrefs.GetInt("SpawnedZombies"));
        Assert.Equal(50, ScoreManager.instance.Score);
        Vector3[] spawns = Object.FindObjectsOfType<ZombieSpawn>().Select(s => s.transform.position).ToArray();
        ZombieScript[] spawned = Object.FindObjectsOfType<ZombieScript>().Where(z => z.gameObject.name == "Zombie(Clone)").ToArray();
        Assert.Equal(2, spawned.Length);
        // Each clone starts targeting the player, with Health 3 and its SphereCollider off.
        Assert.All(spawned, z => Assert.True(z.target == Player.transform && z.Health == 3 && !z.GetComponent<SphereCollider>().enabled));
        // Each clone must stand within 0.5 of some ZombieSpawn.
        Assert.All(spawned, z => Assert.Contains(spawns, s => Vector3.Distance(s, z.transform.position) < 0.5f));
    }

    [Fact]
    public void SynchronisedColoursShareOneIndex()
    {
        ColorScheme scheme = Find<RuntimeColorSchemeRandomizer>("Rock1").ColorScheme;
        // With SynchColors on, each new rock must pick the same RandomColors index for every
        // entry.
        scheme.SynchColors = true;
        for (int i = 0; i < 5; i++)
        {
            GameObject rock = new GameObject("Rock");
            // The rock starts inactive so the mesh and scheme are in place before it activates.
            rock.SetActive(false);
            rock.AddComponent<MeshFilter>().sharedMesh = Find<MeshFilter>("Rock1").sharedMesh;
            rock.AddComponent<RuntimeColorSchemeRandomizer>().ColorScheme = scheme;
            rock.SetActive(true);
            Assert.Single(scheme.MeshColors.Select(m => Array.IndexOf(m.RandomColors, m.ChosenColor)).Distinct());
        }
    }

    [Fact]
    public void FpsColourFollowsTheRate()
    {
        // Eleven frames at 20 FPS turn the counter yellow, and three at 5 FPS turn it red.
        for (int i = 0; i < 11; i++) Engine.Frame(1 / 20f);
        Assert.Equal(Color.yellow, Find<Text>("FPS").color);
        for (int i = 0; i < 3; i++) Engine.Frame(1 / 5f);
        Assert.Equal(Color.red, Find<Text>("FPS").color);
    }

    [Fact]
    public void ReleasingFireStopsOnlyTheShooting()
    {
        // The screenshot key is pressed while firing right after the delivery.
        Game.Play("92 Vertical=1", "200", "170 Vertical=-1 Fire2 Fire1", "1 P Fire2 Fire1");
        // Exactly one beacon has been scored by then.
        Assert.Equal(1, ScoreManager.instance.BeaconsGotten);
        Game.Play("2");
        Assert.True(GameObject.Find("HUD"));
        // The HUD must be back after two frames and the delivery follow-up continue, leaving four
        // indicators.
        Assert.True(Until(() => Line == "Nice! Only 4 beacons left! Keep going!", 200));
        Assert.Equal(4, IndicatorScript.instance.Indicators.Count);
    }
}
