/*
 * The start of the game on this machine. It does the Unity player's part and no more: it builds the
 * boot scene, the GameObject that carries GameLaunch with the inspector fields the editor gave it
 * (prefabs, asset paths and text assets under Assets/Resources), then runs frames through the
 * engine stand-in's player loop until the game quits. Its standard input is the player's hand: a line
 * "click PATH" sends OnClick to the GameObject at that hierarchy path, as NGUI does for a tap, and
 * "drag PATH X Y" holds the joystick at PATH at that axis (0 0 lets it go); once Lua is up, a line
 * "console COMMAND" is typed into the debug console and any other line is run by LuaSystem,
 * as the game's scripts call the C# side.
 * "--script FILE" hands in the lines of FILE the same way, ahead of standard input. "--config-url URL"
 * has the game load its config from URL (GameConfig's WwwConfigFile mode), as a build for the servers does.
 */
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

namespace Launcher
{
    public static class Program
    {
        static readonly ConcurrentQueue<string> hand = new ConcurrentQueue<string>();

        public static int Main(string[] args)
        {
            string configUrl = null;
            for (int i = 0; i + 1 < args.Length; i++)
            {
                if (args[i] == "--script")
                {
                    foreach (string line in File.ReadAllLines(args[i + 1]))
                        hand.Enqueue(line);
                }
                if (args[i] == "--config-url")
                    configUrl = args[i + 1];
            }
            Thread input = new Thread(() =>
            {
                string line;
                while ((line = Console.In.ReadLine()) != null)
                    hand.Enqueue(line);
            });
            input.IsBackground = true;
            input.Start();

            PlayerLoop.realTime = true;
            BuildBootScene(configUrl);
            while (!Application.quitRequested)
            {
                PlayerLoop.Step();
                string line;
                while (hand.TryPeek(out line) && (IsClick(line) || LuaSystem.IsInit()))
                {
                    hand.TryDequeue(out line);
                    Touch(line);
                }
            }
            return 0;
        }

        // The boot scene as the editor saved it: GameLaunch and its inspector fields; a config URL
        // is set on the config prefab.
        public static GameLaunch BuildBootScene(string configUrl = null)
        {
            GameObject go = new GameObject("GameLaunch");
            go.SetActive(false);
            GameLaunch launch = go.AddComponent<GameLaunch>();
            launch.ConfigPrefab = (GameObject)Resources.Load("Boot/ConfigPrefab", typeof(GameObject));
            launch.SystemPrefab = (GameObject)Resources.Load("Boot/SystemPrefab", typeof(GameObject));
            if (configUrl != null)
            {
                GameConfig config = launch.ConfigPrefab.GetComponent<GameConfig>();
                config.ConfigLoadMode = GameConfig.ConfigMode.WwwConfigFile;
                config.ConfigFileUrl = new string[] { configUrl };
            }
            launch.UIRootPrefab = (GameObject)Resources.Load("Boot/UIRootPrefab", typeof(GameObject));
            launch.SharedData = "Assets/Resources/Boot/SharedData.prefab";
            launch.DataSets = new string[] { "Assets/Resources/DataSets/SceneTemplateData.prefab", "Assets/Resources/DataSets/AvatarTemplateData.prefab",
                "Assets/Resources/DataSets/ChatHideTemplateData.prefab",
                "Assets/Resources/DataSets/CreatureTemplateData.prefab", "Assets/Resources/DataSets/CreatureCombatPropTemplateData.prefab",
                "Assets/Resources/DataSets/WarriorCardTemplateData.prefab",
                "Assets/Resources/DataSets/LocalizationTemplateData.prefab",
                "Assets/Resources/DataSets/HudPanelTemplateData.prefab",
                "Assets/Resources/DataSets/EffectTemplateData.prefab",
                "Assets/Resources/DataSets/CameraVibrationTemplateData.prefab",
                "Assets/Resources/DataSets/UITextureTemplateData.prefab",
                "Assets/Resources/DataSets/ConstantTemplateData.prefab",
                "Assets/Resources/DataSets/ColorConstantTemplateData.prefab",
                "Assets/Resources/DataSets/PvP2DifficultyTemplateData.prefab",
                "Assets/Resources/DataSets/AudioClipTemplateData.prefab" };
            launch.txtErrorMessage = (TextAsset)Resources.Load("Boot/ErrorMessage", typeof(TextAsset));
            launch.txtMessage = (TextAsset)Resources.Load("Boot/Message", typeof(TextAsset));
            go.SetActive(true);
            return launch;
        }

        static bool IsClick(string line)
        {
            return line.StartsWith("click ", StringComparison.Ordinal);
        }

        // Once Lua is up, "press PATH" and "release PATH" also hold a finger on an object and lift it, and "background"
        // and "foreground" send the app away and back.
        static void Touch(string line)
        {
            if (line.StartsWith("press ", StringComparison.Ordinal) || line.StartsWith("release ", StringComparison.Ordinal))
            {
                string path = line.Substring(line.IndexOf(' ') + 1).Trim();
                GameObject target = GameObject.Find(path);
                if (target == null)
                    Debug.LogWarning("Nothing to press at " + path);
                else
                    target.SendMessage("OnPress", line.StartsWith("press ", StringComparison.Ordinal), SendMessageOptions.DontRequireReceiver);
                return;
            }
            if (line == "background" || line == "foreground")
            {
                PlayerLoop.Background(line == "background");
                return;
            }
            if (IsClick(line))
            {
                string path = line.Substring("click ".Length).Trim();
                GameObject target = GameObject.Find(path);
                if (target == null)
                    Debug.LogWarning("Nothing to click at " + path);
                else
                    target.SendMessage("OnClick", SendMessageOptions.DontRequireReceiver);
                return;
            }
            if (line.StartsWith("drag ", StringComparison.Ordinal))
            {
                string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
                GameObject stick = words.Length == 4 ? GameObject.Find(words[1]) : null;
                if (stick == null)
                    Debug.LogWarning("Nothing to drag at " + line.Substring("drag ".Length));
                else
                    stick.SendMessage("OnDrag", new Vector2(float.Parse(words[2], CultureInfo.InvariantCulture), float.Parse(words[3], CultureInfo.InvariantCulture)), SendMessageOptions.DontRequireReceiver);
                return;
            }
            if (line.StartsWith("console ", StringComparison.Ordinal))
            {
                DebugConsole.Run(line.Substring("console ".Length));
                return;
            }
            try
            {
                LuaSystem.Instance().RunScript(line);
            }
            catch (Exception e)
            {
                Debug.LogError(e.Message);
            }
        }
    }
}
