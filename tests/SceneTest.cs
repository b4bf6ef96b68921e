using System;
using System.IO;
using System.Reflection;
using Example;
using UnityEngine;

[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    /// <summary>
    /// Each test starts the example's scene afresh, with the service stand-in on a loopback port and its own
    /// persistent-data folder.
    /// </summary>
    public abstract class SceneTest : IDisposable
    {
        protected readonly Host host;
        protected readonly StatHolderScript stat;
        protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "sedsim-test-" + Guid.NewGuid().ToString("N"));

        protected SceneTest(params string[] settings)
        {
            string[] args = new string[settings.Length + 2];
            args[0] = "--data";
            args[1] = dataPath;
            settings.CopyTo(args, 2);
            // The store controller is static in Purchaser and outlives a scene, as it would the engine's scene
            // reload; a fresh scene starts without it.
            foreach (string field in new[] { "m_StoreController", "m_StoreExtensionProvider" })
            {
                typeof(Purchaser).GetField(field, BindingFlags.NonPublic | BindingFlags.Static).SetValue(null, null);
            }
            host = new Host(args);
            stat = host.Stat;
        }

        public void Dispose()
        {
            host.Dispose();
        }

        /// <summary>Runs input commands of the start; returns what the last one shows.</summary>
        protected string Run(params string[] lines)
        {
            string shown = "";
            foreach (string line in lines)
            {
                shown = host.Run(line);
            }
            return shown;
        }

        /// <summary>
        /// Starts a case by the commands of the start: the category, the case, accepting it, closing the briefing.
        /// </summary>
        protected void StartCase(int category = 1, int caseNumber = 1)
        {
            Run("select CaseTypeDropDown " + category, "call SedationCaseSelect SedationCaseSelect.ChangeCaseTypeNow", "wait 0.1",
                "select SelectCaseDropDown " + caseNumber, "call SedationCaseSelect SedationCaseSelect.ChangeCase",
                "call SedationCaseSelect SedationCaseSelect.AcceptCase", "wait 0.1",
                "call SedationCaseSelect SedationCaseSelect.CloseCaseInfo Start");
        }

        protected static GameObject Named(string name)
        {
            return Scene.Named(name);
        }

        protected static T Script<T>(string name) where T : Component
        {
            return Scene.Named(name).GetComponent<T>();
        }
    }
}
