// The host's part: settings, the service, frames of 0.02 s and the input commands of the start.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;
using UnityEngine.Video;
using TMPro;
using SedationService;

namespace Example
{
    /// <summary>
    /// Holds one run of the scene. The constructor reads the settings, starts a local ServiceStub
    /// when no url is given, builds the scene and steps one frame. Run then applies one input
    /// command and normally steps one more frame. Dispose stops the local service and deletes its
    /// data copy.
    /// </summary>
    public class Host : IDisposable
    {
        /// <summary>
        /// Every frame advances the clock by this many seconds, so Wait(1) runs 50 frames.
        /// </summary>
        public const float FrameTime = 0.02f;
        public StatHolderScript Stat;
        public ServiceStub Service;
        public string Url;
        /// <summary>
        /// The temp folder holding the copy of the data folder that the local service reads. It is
        /// set only when --url is missing, and Dispose deletes it.
        /// </summary>
        string ServiceData;

        /// <summary>
        /// Settings: --url (without it the service stand-in starts here on a free loopback port with a copy of
        /// its data), --key, --data (the persistent-data folder), --screen WIDTHxHEIGHT.
        /// </summary>
        public Host(params string[] args)
        {
            // Arguments are read in pairs, name then value: "--key abc --url x" gives key=abc and
            // url=x. A trailing name without a value is dropped, and a repeated name keeps its
            // last value.
            Dictionary<string, string> settings = new Dictionary<string, string>();
            for (int i = 0; i + 1 < args.Length; i += 2)
            {
                // Leading dashes are stripped, so -key and --key name the same setting.
                settings[args[i].TrimStart('-')] = args[i + 1];
            }
            string key;
            // The key stays null when it is missing. It may then come from the local service, and
            // at worst Scene.Build gets an empty string.
            settings.TryGetValue("key", out key);
            if (!settings.TryGetValue("url", out Url))
            {
                // A GUID-named folder gives each run its own copy of the service data.
                ServiceData = Path.Combine(Path.GetTempPath(), "sedsim-service-" + Guid.NewGuid().ToString("N"));
                CopyFolder(Path.Combine(AppContext.BaseDirectory, "data"), ServiceData);
                Service = new ServiceStub(ServiceData);
                // Binding to port 0 lets the system choose a free port. The listener is stopped at
                // once so that the service can bind that port itself.
                TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
                probe.Start();
                int port = ((IPEndPoint)probe.LocalEndpoint).Port;
                probe.Stop();
                Service.Start(port);
                Url = "http://127.0.0.1:" + port + "/service";
                // An explicit --key takes precedence over the key of the local service.
                key = key ?? Service.Key;
            }
            // Clears the objects, coroutines, clock and input, and sets the screen back to
            // 1280x720. It must therefore run before the --screen setting is applied and before
            // any object is built.
            World.Reset();
            string folder;
            Application.persistentDataPath = settings.TryGetValue("data", out folder) ? folder : Path.Combine(Path.GetTempPath(), "sedsim");
            Directory.CreateDirectory(Application.persistentDataPath);
            string screen;
            if (settings.TryGetValue("screen", out screen))
            {
                // Expects WIDTHxHEIGHT, so 1920x1080 gives width 1920 and height 1080. A value
                // without an x, or with parts that are not numbers, throws here.
                string[] size = screen.Split('x');
                Screen.width = int.Parse(size[0]);
                Screen.height = int.Parse(size[1]);
            }
            // The scene is built after the screen size is set. The frame that follows runs Start
            // and Update of the active scripts, so the scene is live before the first command.
            Stat = Scene.Build(Url, key ?? "");
            World.Step(FrameTime);
        }

        /// <summary>
        /// Only a service started by this host is stopped. With --url there is nothing to tear
        /// down.
        /// </summary>
        public void Dispose()
        {
            if (Service != null)
            {
                Service.Stop();
                // The service's data copy goes with the start.
                Directory.Delete(ServiceData, true);
            }
        }

        public void Wait(float seconds)
        {
            // The time is rounded to whole frames: 1 s gives 50 frames, and 0.005 s gives 0.25,
            // which rounds to 0 frames. The loop stops early once a quit has been requested.
            for (int frames = (int)Math.Round(seconds / FrameTime); frames > 0 && !Application.quitRequested; frames--)
            {
                World.Step(FrameTime);
            }
        }

        /// <summary>Runs one input command and the frame after it; returns what the command shows.</summary>
        public string Run(string line)
        {
            // The line is split on single spaces, so doubled spaces give empty words and shift the
            // positions of the later words.
            string[] words = line.Trim().Split(' ');
            string command = words[0];
            // Blank lines and lines starting with # are comments; they run no frame and print
            // nothing.
            if (command == "" || command.StartsWith("#"))
            {
                return "";
            }
            if (command == "wait")
            {
                // wait runs its own frames and adds no extra frame after them.
                Wait(Number(words[1]));
                return "";
            }
            if (command == "quit")
            {
                // No frame follows. Wait and the read loop in Program both stop on
                // Application.quitRequested.
                Application.Quit();
                return "";
            }
            // Everything from the third word on: "type Field hello world" gives "hello world".
            // With fewer than three words it is empty.
            string rest = string.Join(" ", words, Math.Min(2, words.Length), Math.Max(0, words.Length - 2));
            // For show and the mouse commands the name is the rest of the line, for get all but its last word, so it may hold spaces.
            string name = Array.IndexOf(new[] { "show", "click", "down", "drag", "up" }, command) >= 0 ? string.Join(" ", words, 1, words.Length - 1)
                : command == "get" ? string.Join(" ", words, 1, Math.Max(0, words.Length - 2)) : words.Length > 1 ? words[1] : "";
            // Named also finds inactive objects, so show can report active=False and the mouse
            // commands can answer "is not active".
            GameObject target = Scene.Named(name);
            // mouse, scroll, key, pinch and overui don't address an object by their second word,
            // so for them target may be null and the check is skipped.
            if (target == null && Array.IndexOf(new[] { "mouse", "scroll", "key", "pinch", "overui" }, command) < 0)
            {
                return "no object named " + name;
            }
            switch (command)
            {
                case "show":
                    return Show(target);
                case "get":
                    return Get(target, words[words.Length - 1]);
                case "click":
                    // Only an object that has a Dropdown and no MonoBehaviour components has its
                    // list toggled here. Every other click is sent as mouse messages, and both
                    // paths end with the usual frame.
                    if (target.GetComponents<Dropdown>().Length > 0 && target.GetComponents<MonoBehaviour>().Length == 0)
                    {
                        Scene.ToggleList(target);
                        break;
                    }
                    // Down and up are sent as a pair before the same frame. An inactive object
                    // receives neither.
                    if (!Send(target, "OnMouseDown"))
                    {
                        return name + " is not active";
                    }
                    Send(target, "OnMouseUp");
                    break;
                case "down":
                case "drag":
                case "up":
                    string message = command == "down" ? "OnMouseDown" : command == "drag" ? "OnMouseDrag" : "OnMouseUp";
                    if (!Send(target, message))
                    {
                        return name + " is not active";
                    }
                    break;
                case "call":
                    // Format: call Object Script.Method args. The method's arguments start at the
                    // fourth word.
                    Call(target, words[2], words.Skip(3).ToArray());
                    break;
                case "select":
                    target.GetComponent<Dropdown>().value = int.Parse(words[2]);
                    break;
                case "toggle":
                    // Any word other than "on" turns the toggle off.
                    target.GetComponent<Toggle>().isOn = words[2] == "on";
                    break;
                case "type":
                    target.GetComponent<TMP_InputField>().text = rest;
                    break;
                case "enter":
                    // Sends OnTriggerEnter to the target's scripts, passing the Collider of the
                    // object named by the third word.
                    target.SendMessage("OnTriggerEnter", Scene.Named(words[2]).GetComponent<Collider>());
                    break;
                case "mouse":
                    // Format: mouse X Y [held]. The position and the button state stay set for the
                    // following frames, and leaving out "held" releases the button.
                    Input.mousePosition = new Vector3(Number(words[1]), Number(words[2]), 0);
                    Input.SetMouseButton(words.Length > 3 && words[3] == "held");
                    break;
                case "scroll":
                    Input.SetAxis("Mouse ScrollWheel", Number(words[1]));
                    // Over a scroll view the wheel also scrolls it, as the engine's event system does.
                    ScrollRect view = words.Length > 2 ? Scene.Named(words[2]).GetComponent<ScrollRect>() : null;
                    if (view != null)
                    {
                        // The wheel amount is added straight to the normalized position and then
                        // clamped: 0.9 plus 0.3 gives 1. The listeners are then invoked by hand.
                        view.verticalNormalizedPosition = Mathf.Clamp(view.verticalNormalizedPosition + Number(words[1]), 0f, 1f);
                        view.onValueChanged.Invoke(new Vector2(0, view.verticalNormalizedPosition));
                    }
                    break;
                case "key":
                    Input.SetKey((KeyCode)Enum.Parse(typeof(KeyCode), words[1], true), words[2] == "down");
                    break;
                case "pinch":
                    // Two fingers moving apart (or together) by the distance in one frame, centred on the screen.
                    float spread = Number(words[1]);
                    Vector2 centre = new Vector2(Screen.width / 2f, Screen.height / 2f);
                    // The fingers start 200 apart and each one moves out by half the spread. With
                    // spread 40, half is 120: the fingers end at centre ±120, each having moved 20
                    // outward from ±100.
                    float half = (200 + spread) / 2f;
                    Touch left = new Touch { fingerId = 0, position = centre - new Vector2(half, 0), deltaPosition = new Vector2(-spread / 2f, 0) };
                    Touch right = new Touch { fingerId = 1, position = centre + new Vector2(half, 0), deltaPosition = new Vector2(spread / 2f, 0) };
                    Input.SetTouches(left, right);
                    // The touches last exactly one frame: they are set, one frame is stepped, then
                    // they are cleared. pinch returns here, so the usual trailing frame does not
                    // run.
                    World.Step(FrameTime);
                    Input.SetTouches();
                    return "";
                case "overui":
                    // The setting stays until it is changed or until World.Reset clears it.
                    EventSystem.current.pointerOverUI = words[1] == "on";
                    break;
                default:
                    return "unknown command " + command;
            }
            // Each command that reaches this point is followed by one frame, so its effects
            // (Start, Update, coroutine steps) are visible to the next command.
            World.Step(FrameTime);
            return "";
        }

        // Sends a mouse message to the scripts of an active object, as the engine does for its collider.
        static bool Send(GameObject target, string message)
        {
            // Uses activeInHierarchy, so an object under an inactive parent is refused as well.
            if (!target.activeInHierarchy)
            {
                return false;
            }
            target.SendMessage(message);
            return true;
        }

        // A button or control event: Script.Method with its arguments, each converted to its parameter's type.
        static void Call(GameObject target, string scriptMethod, string[] args)
        {
            // Expects Script.Method. Any further dotted parts are ignored.
            string[] parts = scriptMethod.Split('.');
            foreach (MonoBehaviour script in target.GetComponents<MonoBehaviour>())
            {
                // Matches only the script's own class name, not its base types, unlike Get.
                if (script.GetType().Name != parts[0])
                {
                    continue;
                }
                foreach (MethodInfo method in script.GetType().GetMethods(BindingFlags.Public | BindingFlags.Instance))
                {
                    ParameterInfo[] parameters = method.GetParameters();
                    // Overloads are told apart only by argument count. The first public method
                    // with that name and count is used.
                    if (method.Name != parts[1] || parameters.Length != args.Length)
                    {
                        continue;
                    }
                    // Each word is converted with the invariant culture, so 1.5 is read with a dot
                    // on any machine. A word that doesn't convert throws before the method is
                    // called.
                    object[] values = args.Select((arg, n) => Convert.ChangeType(arg, parameters[n].ParameterType, CultureInfo.InvariantCulture)).ToArray();
                    try
                    {
                        object result = method.Invoke(script, values);
                        // A returned IEnumerator is started as a coroutine on the script, so the
                        // method's body runs as a coroutine instead of being discarded.
                        if (result is IEnumerator)
                        {
                            script.StartCoroutine((IEnumerator)result);
                        }
                    }
                    catch (TargetInvocationException e)
                    {
                        // An exception thrown inside the method is logged with its real cause, and
                        // the command carries on.
                        Debug.LogException(e.InnerException);
                    }
                    // Only the first matching method, on the first matching script, runs.
                    return;
                }
            }
            // Reached when no script or method matches, which includes a wrong argument count.
            Debug.LogError("no " + scriptMethod + " on " + target.name);
        }

        static string Show(GameObject target)
        {
            // Builds a single line: the name and active state, then one group of values per
            // component kind in a fixed order, then the transform.
            StringBuilder shown = new StringBuilder(target.name + " active=" + target.activeInHierarchy);
            foreach (Text text in target.GetComponents<Text>()) shown.Append(" text=\"" + text.text + "\" fontSize=" + text.fontSize);
            foreach (TMP_Text tmp in target.GetComponents<TMP_Text>()) shown.Append(" text=\"" + tmp.text + "\" fontSize=" + tmp.fontSize);
            foreach (TMP_InputField input in target.GetComponents<TMP_InputField>()) shown.Append(" text=\"" + input.text + "\"");
            foreach (Toggle toggle in target.GetComponents<Toggle>()) shown.Append(" isOn=" + toggle.isOn);
            foreach (Dropdown dropdown in target.GetComponents<Dropdown>())
            {
                List<string> options = dropdown.options.ConvertAll(option => option.text);
                shown.Append(" value=" + dropdown.value + " options=[" + string.Join(" / ", options) + "]");
            }
            foreach (LineRenderer line in target.GetComponents<LineRenderer>())
            {
                shown.Append(" points=" + line.positionCount);
                // At most the first five points are listed, with x and y to one decimal.
                for (int n = 0; n < Math.Min(line.positionCount, 5); n++) shown.Append(" (" + line.GetPosition(n).x.ToString("0.#") + "," + line.GetPosition(n).y.ToString("0.#") + ")");
            }
            foreach (Animator animator in target.GetComponents<Animator>()) shown.Append(" triggers=[" + string.Join(",", animator.triggers) + "]");
            foreach (Camera camera in target.GetComponents<Camera>()) shown.Append(" fieldOfView=" + camera.fieldOfView);
            foreach (VideoPlayer video in target.GetComponents<VideoPlayer>()) shown.Append(" video time=" + video.time.ToString("0.##") + " playing=" + video.isPlaying);
            foreach (AudioSource audio in target.GetComponents<AudioSource>()) shown.Append(" audio time=" + audio.time.ToString("0.##") + " playing=" + audio.isPlaying);
            foreach (Renderer renderer in target.GetComponents<Renderer>())
            {
                if (renderer.sharedMaterial != null) shown.Append(" renderQueue=" + renderer.sharedMaterial.renderQueue + " floats=[" + string.Join(", ", renderer.sharedMaterial.FloatsSet) + "]");
            }
            Vector3 position = target.transform.position;
            // Each coordinate is rounded to two decimals; the decimal separator follows the
            // machine's culture.
            shown.Append(" position=(" + position.x.ToString("0.##") + ", " + position.y.ToString("0.##") + ", " + position.z.ToString("0.##") + ")");
            shown.Append(" rotation=" + target.transform.rotation + " scale=" + target.transform.localScale);
            return shown.ToString();
        }

        // Type.member[.member...]: a public field or property of a component whose type (or a base type) has that name.
        static string Get(GameObject target, string scriptField)
        {
            // Walks up the base types, so a base class name matches any component derived from it.
            // The first matching component is used.
            string[] parts = scriptField.Split('.');
            foreach (Component component in target.GetComponents<Component>())
            {
                Type type = component.GetType();
                while (type != null && type.Name != parts[0])
                {
                    type = type.BaseType;
                }
                if (type == null)
                {
                    continue;
                }
                object value = component;
                foreach (string part in parts.Skip(1))
                {
                    // Each further part reads a public instance field or property. A missing
                    // member, or a null on the way, makes the value null for all later parts, and
                    // a null prints as nothing after " = ".
                    MemberInfo[] members = value == null ? new MemberInfo[0] : value.GetType().GetMember(part, BindingFlags.Public | BindingFlags.Instance);
                    value = members.Length == 0 ? null : members[0] is FieldInfo ? ((FieldInfo)members[0]).GetValue(value) : ((PropertyInfo)members[0]).GetValue(value);
                }
                // Collections other than strings print as their items, so a list holding 1 and 2
                // gives [1, 2].
                if (value is IEnumerable && !(value is string))
                {
                    List<string> items = new List<string>();
                    foreach (object item in (IEnumerable)value) items.Add("" + item);
                    value = "[" + string.Join(", ", items) + "]";
                }
                return scriptField + " = " + value;
            }
            // Reached when no component has that type name or a base type of that name.
            return "no " + parts[0] + " on " + target.name;
        }

        static float Number(string text)
        {
            // Parsed with the invariant culture, so a decimal number always takes a dot.
            return float.Parse(text, CultureInfo.InvariantCulture);
        }

        static void CopyFolder(string from, string to)
        {
            // Copies only the top-level files, not subfolders, into a folder that was just
            // created.
            Directory.CreateDirectory(to);
            foreach (string file in Directory.GetFiles(from))
            {
                File.Copy(file, Path.Combine(to, Path.GetFileName(file)));
            }
        }
    }
}
