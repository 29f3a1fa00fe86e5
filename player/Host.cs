// The player's host: sets the engine stand-in up, starts a scene and carries out the commands.
using System;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Object = UnityEngine.Object;

namespace Player
{
    public class Host
    {
        readonly Action<string> output;

        public Host(string dataDir, RuntimePlatform platform, Action<string> output)
        {
            this.output = output;
            Engine.Reset();
            Engine.Output = output;
            Application.persistentDataPath = Path.GetFullPath(dataDir);
            Directory.CreateDirectory(Application.persistentDataPath);
            Application.platform = platform;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Scenes.Register();
            Engine.SceneActivated += s => output("scene: " + s);
        }

        public void Start(string scene = null)
        {
            scene ??= "KidouScene";
            if (scene != "KidouScene") Engine.Batch(Scenes.Persistent);
            Engine.LoadFirstScene(scene);
            Engine.SendToAll("OnApplicationPause", false);
            Engine.Frame();
        }

        public void Frames(int n) { for (int i = 0; i < n; i++) Engine.Frame(); }
        public void Wait(float seconds) => Frames((int)Math.Round(seconds * 60));

        public void Do(string line)
        {
            var parts = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            string arg = parts.Length > 1 ? parts[1].Trim() : null;
            if (parts[0] is "click" or "touch" or "release" or "show") Engine.StartPending();   // a tap reaches an object after its Start
            switch (parts[0])
            {
                case "click": Click(arg); break;
                case "touch": Battle().TouchDown(); break;
                case "release": Battle().TouchUp(); break;
                case "back": Input.Press(KeyCode.Escape); break;
                case "pause": Engine.SendToAll("OnApplicationPause", true); break;
                case "resume": Engine.SendToAll("OnApplicationPause", false); break;
                case "offline": Application.internetReachability = NetworkReachability.NotReachable; break;
                case "online": Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork; break;
                case "wait": Wait(float.Parse(arg ?? "1", System.Globalization.CultureInfo.InvariantCulture)); return;
                case "show": Show(); return;
                default: throw new ArgumentException("unknown command: " + line);
            }
            Engine.Frame();
        }

        /// <summary>Presses the button on the newest active object of that name ("NAME N": the N-th oldest).
        /// While a dialog on the DialogCanvas shows buttons, its backdrop covers every other button.</summary>
        public void Click(string name)
        {
            var parts = (name ?? throw new ArgumentException("click needs a button name")).Split(' ');
            int nth = parts.Length > 1 ? int.Parse(parts[1]) : 0;
            name = parts[0];
            var all = Object.FindObjectsOfType<Button>();
            var onDialog = all.Where(b => OnDialogCanvas(b.transform)).ToArray();
            var found = (onDialog.Length > 0 ? onDialog : all).Where(b => b.gameObject.name == name).OrderBy(b => b.gameObject.GetInstanceID()).ToList();
            var button = nth > 0 ? found.ElementAtOrDefault(nth - 1) : found.LastOrDefault();
            if (button == null && all.Any(b => b.gameObject.name == name)) throw new ArgumentException(name + " is covered by a dialog");
            if (button == null) throw new ArgumentException("no active button named " + name);
            button.Press();
        }

        static RunGameManagerScript Battle() =>
            Object.FindObjectOfType<RunGameManagerScript>() ?? throw new ArgumentException("no battle screen to touch");

        static bool OnDialogCanvas(Transform t) => t != null && (t.CompareTag("DialogCanvasTag") || OnDialogCanvas(t.parent));

        public void Show()
        {
            output("scene: " + Engine.ActiveScene);
            foreach (var t in Object.FindObjectsOfType<Text>()) if (t.enabled && Drawn(t.transform)) output("  " + t.gameObject.name + ": " + t.text);
            foreach (var t in Object.FindObjectsOfType<TextMeshProUGUI>()) if (t.enabled && Drawn(t.transform)) output("  " + t.gameObject.name + ": " + t.text);
        }

        /// <summary>False under a disabled Canvas, which draws nothing.</summary>
        static bool Drawn(Transform t) => t == null || t.GetComponent<Canvas>()?.enabled != false && Drawn(t.parent);
    }
}
