/*
 * Gives every test a freshly loaded scene and shared helpers. The constructor clears PlayerPrefs,
 * the current user and posted scores, then loads the scene and plays one frame. The helpers look
 * up components, heard clips, the dialog text and conditions played out frame by frame.
 */
using GameJolt.API;
using GameJolt.API.Core;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Loads the example's scene afresh, as the example does, for each test.
/// </summary>
public abstract class SceneTest
{
    protected SceneTest()
    {
        PlayerPrefs.DeleteAll();
        MonoSingleton<GameJolt.API.Manager>.Instance.CurrentUser = null;
        Scores.Posted.Clear();
        Game.Load();
        Game.Play("1");
    }

    protected static PlayerScript Player => PlayerScript.instance;
    protected static string Line => Find<Text>("Line").text;

    protected static T Find<T>(string name) => GameObject.Find(name).GetComponent<T>();

    /// <summary>
    /// A prefix match, so a clip counts when its name starts with the given text.
    /// </summary>
    protected static bool Played(Component on, string clip) => on.GetComponent<AudioSource>().played.Any(c => c.name.StartsWith(clip));

    // Plays frames, holding what the last step held, until the condition holds; false if it never does.
    protected static bool Until(Func<bool> condition, int frames = 600)
    {
        // The condition is tested before each frame and once after the loop, so a condition that
        // already holds costs no frames.
        for (int i = 0; i < frames && !condition(); i++) Engine.Frame(Game.FrameLength);
        return condition();
    }

    protected static void Teleport(Transform body, Vector3 position, float degrees)
    {
        body.position = position;
        // Rotates about x only, by the given degrees.
        body.rotation = Quaternion.Euler(degrees, 0, 0);
    }

    protected static string Run(string file, string console = "")
    {
        TextReader input = Console.In;
        TextWriter output = Console.Out;
        StringWriter log = new StringWriter();
        Console.SetIn(new StringReader(console));
        Console.SetOut(log);
        // Prefs are cleared and the scene reloaded before the script plays, and the finally block
        // restores the console even if a step throws.
        PlayerPrefs.DeleteAll();
        Game.Load();
        try
        {
            Game.Play(File.ReadAllLines(Path.Combine(AppContext.BaseDirectory, "../../../../example", file)));
        }
        finally
        {
            Console.SetIn(input);
            Console.SetOut(output);
        }
        return log.ToString();
    }
}
