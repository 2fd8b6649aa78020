// Stand-in for the Game Jolt Unity API (GameJolt.API, GameJolt.API.Core, GameJolt.UI): not its code
// and no service behind it. The sign-in window asks for a user name on the console; scores are kept
// in memory and printed.
using UnityEngine;

namespace GameJolt.API.Core
{
    public class MonoSingleton<T> where T : MonoBehaviour, new()
    {
        static T instance;

        // The one T, made on a new GameObject that outlives scene loads when there is none.
        public static T Instance
        {
            get
            {
                if ((UnityEngine.Object)instance == null)
                {
                    GameObject go = new GameObject(typeof(T).FullName);
                    UnityEngine.Object.DontDestroyOnLoad(go);
                    instance = go.AddComponent<T>();
                }
                return instance;
            }
        }
    }
}

namespace GameJolt.API
{
    public class User
    {
        public string Name;
    }

    public class Manager : MonoBehaviour
    {
        public User CurrentUser;
    }

    public static class Scores
    {
        // What was posted: the user, the score, its text, the table and the extra data.
        public static readonly List<(string User, int Score, string Text, int Table, string Extra)> Posted = new List<(string, int, string, int, string)>();

        public static void Add(int score, string text, int tableID, string extraData, Action<bool> callback)
        {
            User user = Core.MonoSingleton<Manager>.Instance.CurrentUser;
            if (user != null)
            {
                Posted.Add((user.Name, score, text, tableID, extraData));
                Console.WriteLine("Game Jolt: " + user.Name + " scored " + text + " (" + extraData + ")");
            }
            callback(user != null);
        }
    }
}

namespace GameJolt.UI
{
    public class Manager : MonoBehaviour
    {
        // Stands for the sign-in window: an empty name or no input signs nobody in.
        public void ShowSignIn(Action<bool> callback)
        {
            Console.WriteLine("Game Jolt sign-in, user name:");
            string name = Console.ReadLine()?.Trim();
            bool success = !string.IsNullOrEmpty(name);
            if (success) API.Core.MonoSingleton<API.Manager>.Instance.CurrentUser = new API.User { Name = name };
            callback(success);
        }
    }
}
