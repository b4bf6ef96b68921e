// The host's part: builds the scene the project's scripts expect on the engine stand-in, as the engine's
// scene file would. No script logic lives here.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using TMPro;

namespace Example
{
    /// <summary>
    /// Creates every GameObject that the scripts look up or hold and wires the fields that need
    /// more than a name. FillFields then fills the remaining public fields by name, and Build sets
    /// starting values and hides the panels that start closed. The order matters: FillFields runs
    /// after all scripts are added, and the values set after it read objects that FillFields made.
    /// </summary>
    public static class Scene
    {
        /// <summary>
        /// Every model gets the same equipment children. Only Patient1 starts active, and this
        /// order becomes the order of StatHolderScript.PatientList.
        /// </summary>
        public static readonly string[] Models = { "Patient1", "Male1", "Male2", "Male3", "Male4", "Male5", "Female1", "Female2",
            "Female3", "Female4", "Female5", "Female6", "Boy1", "Girl1" };
        /// <summary>
        /// Child names made under every model. The first model's children with these names are put
        /// into stat's equipment fields.
        /// </summary>
        static readonly string[] Equipment = { "OxygenMask", "NasalMask", "BagMask", "NasalCannula", "PulseOX", "ECGPads",
            "BloodPresureCuff", "IVHand", "Spirit" };
        /// <summary>
        /// Made inactive, each with an Image child.
        /// </summary>
        static readonly string[] ChartButtons = { "CaseHelpButton", "EvaluationButton", "PatientInfoButton", "OAASButton",
            "LearningButton", "ResuscitateButton", "StartProcedureButton", "CaseLogButton", "AboutButton", "AboutButtonNew" };
        /// <summary>
        /// Each gets Content and Viewport children, which are wired in as the scroll rect's content
        /// and viewport.
        /// </summary>
        static readonly string[] ScrollViews = { "ScrollCaseView", "ScrollViewClip", "ScrollViewAbout", "ScrollViewAboutClip" };
        // Panels, characters and controls that the scene starts with shown; every other object made for a field starts closed.
        static readonly string[] StartActive = { "MainPlayer", "MainPlayerNurse", "MainCamera", "videoPlayer", "QuickTutorialAudio",
            "GiveDrugAudio", "PurchaseForm", "mainCamera", "MainLogo", "CaseTypeDropDown" };
        // Icons of the game UI whose field names are also the names of StatHolderScript's panels.
        static readonly Dictionary<string, string> Icons = new Dictionary<string, string> {
            { "OxygenUI", "OxygenIcon" }, { "MenuUI", "MenuIcon" }, { "TimeOutUI", "TimeOutIcon" } };

        /// <summary>
        /// Returns the StatHolderScript on GameScript, with the url put in all three of its url
        /// fields and the key in both of its key fields.
        /// </summary>
        public static StatHolderScript Build(string url, string key)
        {
            GameObject game = Make("GameScript", true);
            // AddComponent calls Awake at once, so each script's Awake sees only the fields set
            // before it. Fields that FillFields fills later are still empty at that point.
            StatHolderScript stat = game.AddComponent<StatHolderScript>();
            stat.url = url;
            stat.loginurl = url;
            stat.testloginurl = url;
            stat.key = key;
            stat.urlkey = key;
            Make("SedationCaseSelect", true).AddComponent<SedationCaseSelect>();
            Make("DrugSelect", true).AddComponent<DrugSelect>();
            foreach (string name in new[] { "OR_Conference_Door1", "WhiteBoard" })
            {
                Make(name, true).AddComponent<SedationCaseSelect>();
            }

            foreach (string name in new[] { "FPSController", "DrugInfoText", "ButtonYesDrugUI", "CaseDetailText", "CaseDetailTextClip" })
            {
                Make(name, true);
            }
            foreach (string name in ScrollViews)
            {
                // The ScrollRect comes from GetComponent, which adds engine components on first
                // request.
                ScrollRect scroll = Make(name, true).GetComponent<ScrollRect>();
                scroll.content = Child(scroll.gameObject, "Content").GetComponent<RectTransform>();
                scroll.viewport = Child(scroll.gameObject, "Viewport").GetComponent<RectTransform>();
            }
            foreach (string name in ChartButtons)
            {
                Child(Make(name, false), "Image").AddComponent<Image>();
            }
            foreach (string model in Models)
            {
                // Patient1 comes first in Models, so PatientList[0] is Patient1 and is the only
                // active model.
                GameObject patient = Make(model, model == "Patient1");
                stat.PatientList.Add(patient);
                foreach (string part in Equipment)
                {
                    Child(patient, part);
                }
            }
            // The equipment fields point only at Patient1's children.
            Transform first = stat.PatientList[0].transform;
            stat.OxygenMask = first.Find("OxygenMask").gameObject;
            stat.NasalMask = first.Find("NasalMask").gameObject;
            stat.BagMask = first.Find("BagMask").gameObject;
            stat.NasalCannula = first.Find("NasalCannula").gameObject;
            stat.PulseOX = first.Find("PulseOX").gameObject;
            stat.ECGPads = first.Find("ECGPads").gameObject;
            stat.BloodCuff = first.Find("BloodPresureCuff").gameObject;
            stat.IVHand = first.Find("IVHand").gameObject;

            stat.MainPlayer = Make("MainPlayer", true);
            GameObject camera = Child(stat.MainPlayer, "MainCamera");
            // The MainCamera tag goes on the camera child of MainPlayer.
            camera.tag = "MainCamera";
            camera.AddComponent<Camera>();
            GameObject uiCamera = Make("uiCamera", true);
            uiCamera.transform.position = new Vector3(1100, 600, -100);
            uiCamera.AddComponent<Camera>();
            uiCamera.AddComponent<DavidZoomInOut>();

            // Monitor traces, each scaled so that its values fit.
            stat.MonitorUI = Make("MonitorUI", true);
            string[] lines = { "LineV5", "LineII", "LinePleth", "LineCO2" };
            // Ranges per trace, in order: V5 and II from -40 to 40, Pleth from 0 to 130, CO2 from
            // 0 to 6. The index n also becomes the trace's LineNumber.
            float[] yMin = { -40, -40, 0, 0 };
            float[] yMax = { 40, 40, 130, 6 };
            for (int n = 0; n < 4; n++)
            {
                GameObject line = Child(stat.MonitorUI, lines[n]);
                // Every trace area is 500 by 100.
                line.GetComponent<RectTransform>().sizeDelta = new Vector2(500, 100);
                NewPulseLineRenderer trace = line.AddComponent<NewPulseLineRenderer>();
                trace.LineNumber = n;
                trace.yMin = yMin[n];
                trace.yMax = yMax[n];
            }

            // One object for each of the other scripts, named as their code expects.
            Make("OxygenTank", true).AddComponent<StartOxygenScript>();
            Make("FullScreenTV", true).AddComponent<ShowTVUI>();
            Make("ConferenceTV", true).AddComponent<ClickTV>();
            GameObject bar = Make("ProgressBar", true);
            bar.AddComponent<BoxCollider>();
            bar.AddComponent<DavidProgressBar>();
            Make("PlayButton", true).AddComponent<playTVUI>();
            Make("ReplayButton", true).AddComponent<DavidReplayButton>();
            Make("CaseInfoMonitor", true).AddComponent<CaseInfoMonitor>();
            Make("Monitor", true).AddComponent<StartMonitor>();
            // The views the characters' clicks switch between (the walking player's, FPSController, is shown), apart
            // from the objects clicked; the switch is refused while the case-selection panel is open.
            GameObject[] views = { Make("SurgeonAView", false), Make("SurgeonDView", false), Make("PatientView", false) };
            // Made before the loop, so every ChangeCameraView gets the same case-selection panel.
            stat.SelectCaseTypeUI = Make("SelectCaseTypeUI", false);
            foreach (string name in new[] { "SurgeonA", "SurgeonB", "SurgeonD", "Anesthesia", "Patient" })
            {
                ChangeCameraView change = Make(name, true).AddComponent<ChangeCameraView>();
                change.SurgeonA = views[0];
                change.SurgeonD = views[1];
                change.Patient = views[2];
                change.SelectCase = stat.SelectCaseTypeUI;
            }
            // GameObject.Find sees only active objects, and Patient was made active in the loop
            // just above.
            GameObject.Find("Patient").AddComponent<CheckPatient>();
            Make("ThirdPersonController", true).AddComponent<Collider>();
            Make("EvalRoom", true).AddComponent<EnterEvalRoom>();
            Make("MenuClip", true).AddComponent<MenuClicked>();
            Make("Chair", true).AddComponent<EnterChair>();
            Make("Hand", true).AddComponent<HandMove>();
            Make("TiltWindow", true).AddComponent<TiltWindow>();
            Make("SideDoor", true).AddComponent<OpenSideDoors>();
            Make("Stapler", true).AddComponent<knockofftable>();
            Make("Coffee", true).AddComponent<DrinkCoffee>();
            Make("BlockClickUI", true).AddComponent<BlockClickUI>();
            Make("UIButtonClick", true).AddComponent<UIButtonClick>();
            Make("UIScrollDetect", true).AddComponent<UIScrollDetect>();
            Make("GamePadScript", true).AddComponent<GamePadScript>();
            Make("SliderValue", true).AddComponent<ShowSliderValue>();
            Make("GameUIScript", true).AddComponent<GameUIScript>();
            Make("KeepOnScreen", true).AddComponent<KeepOnScreen>();
            Make("KeepMenuOnScreen", true).AddComponent<KeepMenuOnScreen>();
            Make("DrugAdmin", true).AddComponent<DrugAdmin>();
            Make("Purchaser", true).AddComponent<Purchaser>();
            GameObject bubble = Make("Bubble", true);
            AQUAS_SmallBubbleBehaviour drift = bubble.AddComponent<AQUAS_SmallBubbleBehaviour>();
            drift.averageUpdrift = 1;
            drift.waterLevel = 5;
            GameObject water = Make("Water", true);
            water.GetComponent<Renderer>().sharedMaterial = new Material(Shader.Find("AQUAS/Water"));
            water.AddComponent<AQUAS_RenderQueueEditor>().renderQueueIndex = 3000;
            GameObject wheel = Make("Wheel", true);
            wheel.AddComponent<Rigidbody>();
            ExampleWheelController spin = wheel.AddComponent<ExampleWheelController>();
            spin.acceleration = 50;
            spin.motionVectorRenderer = wheel.GetComponent<Renderer>();
            spin.motionVectorRenderer.sharedMaterial = new Material(Shader.Find("MotionVector"));

            // The landscape case menu is the newer layout.
            GameObject.Find("GameUIScript").GetComponent<GameUIScript>().OnScreenCaseMenu = Make("GameUINew", false);
            // Runs after every script has been added, so all their still-empty fields get filled.
            // The objects it makes carry no scripts, so one pass is enough.
            FillFields();

            // Scene values.
            SedationCaseSelect cases = GameObject.Find("SedationCaseSelect").GetComponent<SedationCaseSelect>();
            cases.CaseTypeDropDown.GetComponent<Dropdown>().AddOptions(new List<string> { "Select Category",
                "Dental and Oral Surgery", "Gastroenterology" });
            // CaseScore and CaseTime got their Text components from FillFields.
            stat.CaseScore.text = "0";
            stat.CaseTime.text = "00:00";
            // The clipboard is laid out for the landscape screen.
            stat.ClipBoard.transform.position = new Vector3(1000, 600, 0);
            // 150,000 samples at 1000 Hz make a clip of 150 s; the give-drug clip below is 3,000
            // samples, or 3 s.
            cases.QuickTutorialAudio.GetComponent<AudioSource>().clip = AudioClip.Create("QuickTutorial", 150 * 1000, 1, 1000, false);
            stat.GiveDrugAudio.clip = AudioClip.Create("GiveDrug", 3 * 1000, 1, 1000, false);
            VideoPlayer video = stat.videoPlayer.GetComponent<VideoPlayer>();
            video.url = "tv/welcome.mp4";
            // Two minutes. World.Step stops the player once its time reaches this length.
            video.length = 120;
            // These panels are hidden only now, after FillFields and the values above, so they
            // already hold their parts. MonitorUI was built active, so its trace scripts have had
            // Awake and OnEnable; hiding it holds back their Start until it is shown.
            // SelectCaseTypeUI is already inactive, so that call changes nothing.
            foreach (string name in new[] { "GameUI", "CaseInfoMenu", "SelectCaseUI", "SelectCaseTypeUI", "DrugInfoMenu", "MonitorUI" })
            {
                Named(name).SetActive(false);
            }
            return stat;
        }

        /// <summary>
        /// Every public GameObject or component field still empty gets the object of the field's name,
        /// made once; empty public strings and arrays are set as the engine's scene loading does.
        /// </summary>
        static void FillFields()
        {
            // Iterates over a copy because Make adds to World.Objects during the loop.
            foreach (GameObject owner in new List<GameObject>(World.Objects))
            {
                foreach (MonoBehaviour script in owner.GetComponents<MonoBehaviour>())
                {
                    foreach (FieldInfo field in script.GetType().GetFields(BindingFlags.Public | BindingFlags.Instance))
                    {
                        bool isObject = field.FieldType == typeof(GameObject);
                        // Fields that are already set, by Build or by an earlier owner, are kept.
                        if (field.GetValue(script) != null)
                        {
                            continue;
                        }
                        // Serialized strings and arrays come out of the scene empty, not null.
                        if (field.FieldType == typeof(string) || field.FieldType.IsArray)
                        {
                            // Strings and arrays are then skipped by the next check, since they
                            // are neither GameObjects nor Components.
                            field.SetValue(script, field.FieldType.IsArray ? Array.CreateInstance(field.FieldType.GetElementType(), 0) : (object)"");
                        }
                        if (!isObject && !typeof(Component).IsAssignableFrom(field.FieldType))
                        {
                            continue;
                        }
                        string name = field.Name;
                        // Only StatHolderScript's OxygenUI, MenuUI and TimeOutUI fields get the
                        // panels of those names. The same field names on any other script get the
                        // icons, so another script's MenuUI field gets MenuIcon.
                        if (!(script is StatHolderScript) && Icons.ContainsKey(name))
                        {
                            name = Icons[name];
                        }
                        // An existing object of that name is reused, active or not, so fields with
                        // the same name on different scripts share one object. A new object starts
                        // active only if StartActive lists it.
                        GameObject target = Named(name) ?? Make(name, Array.IndexOf(StartActive, name) >= 0);
                        // A component field is filled through GetComponent, which adds engine
                        // types on first request and gives null for project script types.
                        field.SetValue(script, isObject ? (object)target : target.GetComponent(field.FieldType));
                    }
                }
            }
        }

        static GameObject Make(string name, bool active)
        {
            GameObject made = new GameObject(name);
            // The constructor already registers the object in World.Objects as active, so
            // SetActive(false) is the only change of activity.
            made.SetActive(active);
            return made;
        }

        static GameObject Child(GameObject parent, string name)
        {
            GameObject child = new GameObject(name);
            // SetParent keeps the new child's world position at the origin, so its local position
            // becomes minus the parent's position. A child of uiCamera at (1100, 600, -100) would
            // get local position (-1100, -600, 100).
            child.transform.SetParent(parent.transform);
            return child;
        }

        /// <summary>The first object of that name, active or not.</summary>
        public static GameObject Named(string name)
        {
            foreach (GameObject found in World.Objects)
            {
                // The implicit bool check skips destroyed objects, which stay in the list until
                // the frame ends.
                if (found.name == name && found)
                {
                    return found;
                }
            }
            return null;
        }

        /// <summary>
        /// Opening a dropdown makes its list, as the engine's dropdown does: a "Dropdown List" carrying the
        /// list's script, with Viewport/Content/Item and the item's Checkmark, Label and Close. Closing destroys it.
        /// </summary>
        public static void ToggleList(GameObject dropdown)
        {
            // Find ignores destroyed children, so a list destroyed earlier in the same frame
            // counts as closed.
            Transform open = dropdown.transform.Find("Dropdown List");
            if (open)
            {
                // The object is marked destroyed at once. World.Step drops it from the scene at
                // the end of the next frame.
                UnityEngine.Object.Destroy(open.gameObject);
                return;
            }
            GameObject list = Child(dropdown, "Dropdown List");
            GameObject content = Child(Child(list, "Viewport"), "Content");
            Child(content, "Item Template");
            GameObject item = Child(content, "Item");
            Child(item, "Item Checkmark");
            Child(item, "Item Label");
            // Item Close starts hidden.
            Child(item, "Item Close").SetActive(false);
            // The list's script is added last, so its Awake sees the complete child tree.
            list.AddComponent<DropDownDavidFunctions>();
        }
    }
}
