using System.Globalization;
using UnityEngine;

/// <summary>
/// The host's loop: loads the scene and plays the steps of an input file, a frame being 1/60 s.
/// </summary>
public static class Game
{
    public const float FrameLength = 1 / 60f;

    public static void Load(int seed = 7)
    {
        Random.InitState(seed);
        Engine.Load(GameScene.Build);
    }

    /// <summary>
    /// "90 Vertical=1 Mouse_X=0.5 Fire2" holds those axes ("_" for a space) and buttons for 90 frames; "click Panels ShowOptionsPanel"
    /// sends a UI click or an animation event, with an optional argument, to the named active object.
    /// </summary>
    public static void Play(string step, System.Action afterFrame = null)
    {
        string[] words = step.Split(' ', System.StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        if (words[0] == "click")
        {
            GameObject target = GameObject.Find(words[1]);
            if (target == null) Debug.Log("Nothing active is named " + words[1]);
            else target.SendMessage(words[2], words.Length > 3 ? words[3] : null);
            return;
        }
        Dictionary<string, float> axes = new Dictionary<string, float>();
        foreach (string held in words.Skip(1).Where(w => w.Contains('=')))
            axes[held.Split('=')[0].Replace('_', ' ')] = float.Parse(held.Split('=')[1], CultureInfo.InvariantCulture);
        Input.Set(axes, words.Skip(1).Where(w => !w.Contains('=')));
        for (int i = 0; i < int.Parse(words[0]); i++)
        {
            Engine.Frame(FrameLength);
            afterFrame?.Invoke();
        }
    }

    public static void Play(params string[] steps)
    {
        foreach (string step in steps) Play(step);
    }
}
