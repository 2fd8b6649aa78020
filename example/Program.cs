using GameJolt.API;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Plays the game from an input file and prints, with the game time, what a player would see and hear.
/// </summary>
public static class Program
{
    static void Say(string what) => Console.WriteLine($"[{Time.time,7:F2}] {what}");

    static Text Label(string name) => GameObject.Find(name).GetComponent<Text>();

    static string ColorName(Color c) => c == Color.red ? "red" : c == Color.yellow ? "yellow" : c == Color.blue ? "blue" : c.ToString();

    public static void Main(string[] args)
    {
        AudioSource.Playing += (source, clip) => { if (clip.name != "bleep" && clip.name != "type") Say("Sound: " + clip.name); };
        Game.Load();
        Text dialog = Label("Line"), allDone = Label("AllDone"), welcome = Label("Welcome"), fps = Label("FPS");
        Image crosshair = GameObject.Find("Crosshair").GetComponent<Image>(), portrait = GameObject.Find("Portrait").GetComponent<Image>();
        GameObject hud = GameObject.Find("HUD");
        Material hull = GameObject.Find("Outside").GetComponent<MeshRenderer>().materials[0];
        Transform moon = GameObject.Find("Moon").transform;
        Dictionary<string, Func<string>> watched = new Dictionary<string, Func<string>>
        {
            ["Quest log"] = () => Questlog.instance.txt.text.Replace("\n--------\n", ": "),
            ["Score"] = () => ScoreManager.instance.scoretxt.text,
            ["All-done text"] = () => allDone.enabled ? allDone.text : "hidden",
            ["Hearts"] = () => HealthUI.instance.TotalHearts.Count(h => h.activeSelf && h.transform.GetChild(0).gameObject.activeSelf) + " of " + HealthUI.instance.TotalHearts.Count(h => h.activeSelf),
            ["Heat"] = () => "" + (int)Math.Round(GunOverheatHUD.instance.slide.value / 10) * 10,
            ["Gun"] = () => (PlayerScript.instance.Overheated ? "overheated" : "ready") + (PlayerScript.instance.ProjectileExcretionPoint.GetComponent<ParticleSystem>().enableEmission ? ", smoking" : ""),
            ["Crosshair"] = () => crosshair.color.a > 0.5f ? "shown" : "hidden",
            ["Camera"] = () => CameraScript.instance.ExtraZoomed ? "aiming" : CameraScript.instance.Zoomed ? "zoomed in" : "normal",
            ["Invert prefs"] = () => "X " + PlayerPrefs.GetInt("InvertX") + ", Y " + PlayerPrefs.GetInt("InvertY"),
            ["Welcome text"] = () => welcome.text,
            ["FPS text"] = () => fps.text + " in " + ColorName(fps.color),
            ["Crew member"] = () => PlayerScript.instance.gameObject.name + ", seats left: " + string.Join(" ", new[] { "P0", "P1", "P2" }.Where(p => GameObject.Find(p) != null)),
            ["Carrying"] = () => PlayerScript.instance.Beacon == null ? "nothing" : PlayerScript.instance.Beacon.name,
            ["Zombies"] = () => Object.FindObjectsOfType<ZombieScript>().Count(z => z.target != null) + " awake of " + Object.FindObjectsOfType<ZombieScript>().Length,
            ["Station hull"] = () => hull.shader.name + (hull.color.a >= 1 ? ", solid" : hull.color.a <= 0.1f ? ", faded to 0.1" : ", fading"),
            ["UI"] = () => hud.activeSelf ? "shown" : "hidden",
            ["Screenshots saved"] = () => "" + PlayerPrefs.GetInt("SS"),
            ["Cursor"] = () => Cursor.lockState + (Cursor.visible ? ", visible" : ", hidden"),
            ["Moon turned"] = () => (int)(moon.eulerAngles.y / 45) * 45 + " degrees",
        };
        foreach (string rock in new[] { "Rock1", "Rock2", "Crater" })
        {
            MeshFilter mesh = GameObject.Find(rock).GetComponent<MeshFilter>();
            watched[rock + " vertex colours"] = () => string.Join(" ", mesh.mesh.colors);
        }
        Dictionary<string, string> seen = new Dictionary<string, string>();
        string lastLine = "", saidLine = "";
        int steady = 0;
        void Watch()
        {
            foreach (var pair in watched)
            {
                string now = pair.Value();
                if (!seen.TryGetValue(pair.Key, out string before) || before != now) Say(pair.Key + ": " + now);
                seen[pair.Key] = now;
            }
            // A dialog line is shown once it has stopped typing.
            steady = dialog.text == lastLine ? steady + 1 : 0;
            lastLine = dialog.text;
            if (steady == 8 && lastLine != "" && lastLine != saidLine)
            {
                Say("Dialog (" + portrait.sprite.name + "): " + lastLine);
                saidLine = lastLine;
            }
        }
        foreach (string step in File.ReadLines(args[0]))
        {
            Game.Play(step, Watch);
            if (Time.timeScale == 0) break;
        }
        if (Time.timeScale == 0)
        {
            Say("Game paused. Stats: " + string.Join(", ", new[] { "Kills", "Beacons", "BeaconMult", "Crew", "CrewMult", "ScoreAmount", "FinalScore" }.Select(n => n + " " + Label(n).text)));
        }
        Say("Posted scores: " + Scores.Posted.Count);
    }
}
