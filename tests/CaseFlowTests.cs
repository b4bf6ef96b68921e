/*
 * Tests for the case-selection flow that drive a running scene through command strings passed to
 * `Run` (select, call, type, toggle, click, pinch, wait), then check scene objects found with
 * `Named` and `Script` and the shared `stat` holder. `CaseFlowTest` wraps the common steps:
 * loading a category, accepting a case and logging in. Each later step relies on the one before
 * it, because the case list must be loaded before a case can be chosen. The three test classes
 * differ only in the settings their constructors pass on: the default landscape screen, a portrait
 * screen, and a service address where every request is expected to fail.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using TMPro;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>Steps of the case flow by the start's commands.</summary>
    public abstract class CaseFlowTest : SceneTest
    {
        /// <summary>
        /// Passes the settings strings straight to `SceneTest`. The default class passes none, the
        /// portrait class passes a screen size, and the offline class passes a service address.
        /// </summary>
        protected CaseFlowTest(params string[] settings) : base(settings)
        {
        }

        /// <summary>
        /// Returns the case titles offered for a category. Index 0 of the category dropdown is the
        /// "Select Category" placeholder, and choosing it empties the case list and hides it.
        /// </summary>
        protected List<string> LoadCategory(int category)
        {
            // `ChangeCaseTypeNow` reads the index that was just selected, so the select must come
            // first. The 0.1 s wait lets the case list arrive before its options are read.
            Run("select CaseTypeDropDown " + category, "call SedationCaseSelect SedationCaseSelect.ChangeCaseTypeNow", "wait 0.1");
            // `ConvertAll` builds a new list, so a later reload of the dropdown does not change
            // what the caller holds. When cases load, index 0 is the "Select Case" placeholder and
            // the cases start at 1.
            return Script<Dropdown>("SelectCaseDropDown").options.ConvertAll(option => option.text);
        }

        /// <summary>
        /// The `caseNumber` default of 1 is the first real case, because option 0 is the
        /// placeholder.
        /// </summary>
        protected void AcceptCase(int category, int caseNumber = 1)
        {
            // The category is loaded first so that `SelectCaseDropDown` holds that category's
            // cases. `ChangeCase` must then run before `AcceptCase`, because it takes the selected
            // case.
            LoadCategory(category);
            Run("select SelectCaseDropDown " + caseNumber, "call SedationCaseSelect SedationCaseSelect.ChangeCase",
                "call SedationCaseSelect SedationCaseSelect.AcceptCase", "wait 0.1");
        }

        /// <summary>
        /// Reads a TextMeshPro label by object name. The label's text is what the flow writes its
        /// messages and briefings into.
        /// </summary>
        protected static string Text(string name)
        {
            return Script<TMP_Text>(name).text;
        }

        protected void Login()
        {
            // Fills both login fields and calls `StatHolderScript.Login`. After this the tests
            // expect `stat.DemoSim` to be true until a purchase is made.
            Run("type EmailAddress student@example.com", "type Password sedation1", "call GameScript StatHolderScript.Login", "wait 0.1");
        }
    }

    /// <summary>The case flow on the default landscape screen, where the newer layout is used once the clock runs.</summary>
    public class CaseFlowTests : CaseFlowTest
    {
        [Fact]
        public void CategoryListsItsCasesAndThePlaceholderResetsThePanel()
        {
            // Category 1 is "Dental and Oral Surgery". Each case option starts with "Case N-Title"
            // followed by a `|` separator.
            List<string> options = LoadCategory(1);
            Assert.Equal("Select Case", options[0]);
            Assert.StartsWith("Case 1-Third molar extraction|", options[1]);
            Assert.True(Named("SelectCaseDropDown").activeSelf);
            Assert.StartsWith("Cases Loaded Successfully.", Text("CaseInfo"));
            Assert.Equal("Dental and Oral Surgery", stat.CaseCategory);

            // Selecting the placeholder resets the panel: the case list is hidden, the category is
            // cleared and the prompt text returns.
            LoadCategory(0);
            Assert.False(Named("SelectCaseDropDown").activeSelf);
            Assert.Equal("", stat.CaseCategory);
            Assert.Equal("Please Select a Category and Case for more info.", Text("CaseInfo"));
        }

        [Fact]
        public void DemoModeListsOnlyTheDemoCase()
        {
            Login();
            Assert.True(stat.DemoSim);
            // In demo mode only the placeholder and one case are listed, so the count is 2. With
            // no demo case set, that case is Case 1.
            Assert.Equal(2, LoadCategory(2).Count);
            Assert.StartsWith("Case 1-", LoadCategory(2)[1]);

            // The format is the category name, a dash and a case number. For example,
            // "Gastroenterology-2" makes category 2 offer its Case 2.
            stat.DemoCatCase = "Gastroenterology-2";
            List<string> options = LoadCategory(2);
            Assert.Equal(2, options.Count);
            Assert.StartsWith("Case 2-Upper endoscopy|", options[1]);

            // The completed Case 1 is not listed, and its mark does not pass to the case that is.
            stat.DemoCatCase = "Dental and Oral Surgery-2";
            Assert.StartsWith("Case 2-Pediatric restoration|", LoadCategory(1)[1]);
        }

        [Fact]
        public void ChangeCaseShowsTheIntroAndSelectCaseClearsIt()
        {
            // Without logging in, no case carries a completion mark.
            LoadCategory(2);
            // Option 1 is the first case, and `ChangeCase` shows its intro in `CaseInfo`.
            Run("select SelectCaseDropDown 1", "call SedationCaseSelect SedationCaseSelect.ChangeCase");
            Assert.Equal("A 55 year old woman comes for a screening colonoscopy.", Text("CaseInfo"));
            Assert.True(Named("StartCaseButton").activeSelf);
            Assert.False(stat.CaseCompleted);

            // Option 0 goes back to the loaded message and hides the start button.
            Run("select SelectCaseDropDown 0", "call SedationCaseSelect SedationCaseSelect.ChangeCase");
            Assert.StartsWith("Cases Loaded Successfully.", Text("CaseInfo"));
            Assert.False(Named("StartCaseButton").activeSelf);
        }

        [Fact]
        public void CompletedCaseIsMarkedWithItsDateScoreAndTime()
        {
            Login();
            // For a logged-in user, a completed case's title gets a "(C) " prefix.
            Assert.StartsWith("(C) Case 1-Third molar extraction|", LoadCategory(1)[1]);
            Run("select SelectCaseDropDown 1", "call SedationCaseSelect SedationCaseSelect.ChangeCase");
            // For a completed case the info text stacks a "** Completed **" header, the date, the
            // score and the total time, and then the case intro.
            Assert.Equal("** Completed **\nDate: 2026.11.02\nScore: 850\nTotal Time: 12:30\nA 24 year old man is scheduled for removal "
                + "of an impacted third molar under moderate sedation.", Text("CaseInfo"));
            Assert.True(stat.CaseCompleted);

            // The mark belongs to one case, so the first case of category 2 stays unmarked.
            Assert.DoesNotContain("(C)", LoadCategory(2)[1]);
        }

        [Fact]
        public void PaidPartHidesTheOtherPartsCaseAndKeepsItsCategory()
        {
            // The Case10 part's case, saved by an earlier session of this course.
            stat.SaveUserPref("Simulator Part10 Case12", "Case 2-Pediatric restoration");
            Login();
            UnityEngine.Purchasing.TestStore.MarkPaid(Purchaser.AffPro);
            // Marks the product as paid and then buys it. The 2 s wait lets the purchase finish
            // before the part is checked.
            Run("call Purchaser Purchaser.BuyAffSub", "wait 2");
            Assert.False(stat.DemoSim);
            Assert.Equal("Case9", stat.SelectedCaseSim);
            // Category 2 still lists the placeholder and two cases. Category 1 lists only one
            // case, because Pediatric restoration is held by the Part10 pick.
            Assert.Equal(3, LoadCategory(2).Count);
            List<string> options = LoadCategory(1);
            Assert.Equal(2, options.Count);
            Assert.StartsWith("(C) Case 1-", options[1]);

            // Accepting saves the category and the case title for Part9, and the title keeps its
            // "(C) " mark. The Part10 category stays empty.
            AcceptCase(1);
            Assert.Equal("Dental and Oral Surgery", stat.Part9SelectedCategory);
            Assert.Equal("Dental and Oral Surgery", PlayerPrefs.GetString("Simulator Part9 Category12"));
            Assert.Equal("(C) Case 1-Third molar extraction", PlayerPrefs.GetString("Simulator Part9 Case12"));
            Assert.Equal("", stat.Part10SelectedCategory);

            // Once saved, the part's category is the only one offered.
            AcceptCase(1);
            // On the second accept the category dropdown is rebuilt from the saved category, so it
            // holds the placeholder plus that one name.
            Assert.Equal(new[] { "Select Category", "Dental and Oral Surgery" },
                Script<Dropdown>("CaseTypeDropDown").options.ConvertAll(option => option.text));
        }

        [Fact]
        public void AcceptCaseShowsOnlyTheCaseModelAndOpensTheBriefing()
        {
            // Case 1 of category 1 uses the Male1 model. Every other model in the scene list is
            // hidden.
            AcceptCase(1);
            GameObject male1 = Named("Male1");
            foreach (string model in Example.Scene.Models)
            {
                Assert.Equal(model == "Male1", Named(model).activeSelf);
            }
            Assert.Same(male1, stat.SelectedPatient);
            Assert.Same(male1.transform.Find("IVHand").gameObject, stat.IVHand);
            // All of the monitoring and airway equipment on the patient starts hidden, including
            // the IV hand.
            foreach (string part in new[] { "OxygenMask", "NasalMask", "BagMask", "NasalCannula", "PulseOX", "ECGPads", "BloodPresureCuff", "IVHand" })
            {
                Assert.False(male1.transform.Find(part).gameObject.activeSelf);
            }
            Assert.False(Named("SelectCaseTypeUI").activeSelf);
            Assert.True(Named("CaseInfoMenu").activeSelf);
            // Accepting only opens the briefing, so the state is still 1. State names are indexed
            // from 1, with START at 1 and INITIAL at 2.
            Assert.Equal(1, stat.CurrentState);
            Assert.Equal("INITIAL", stat.StateName[2]);
            Assert.StartsWith("The patient is awake and calm.", Text("CaseDetailText"));
        }

        [Fact]
        public void CloseCaseInfoStartsTheClockInStateInitial()
        {
            // `StartCase` is expected to leave the run in INITIAL. After a 2 s wait the clock
            // reads "00:02" and the start button reads "Continue".
            StartCase();
            host.Wait(2f);
            Assert.Equal("00:02", stat.CaseTime.text);
            Assert.Equal("Continue", stat.StartButtonText.text);
            Assert.False(Named("CaseInfoMenu").activeSelf);
            Assert.True(stat.timescoreUI.activeSelf);
            Assert.True(stat.NitrousGroup.activeSelf);
            Assert.Equal("Nasal Mask", stat.NasalText.text);
            Assert.Equal("INITIAL", stat.StateName[stat.CurrentState]);
            Assert.Equal("OAAS: The patient is awake and anxious.", stat.OAASText.text);

            // The chart opened mid-case shows the patient as the run stands; it does not start the case over.
            Run("call SedationCaseSelect SedationCaseSelect.ViewEvaluation Evaluation", "click WhiteBoard", "wait 0.1");
            Assert.True(Named("CaseInfoMenu").activeSelf);
            Assert.Equal("100", stat.CaseScore.text);
            Assert.Equal("00:02", stat.CaseTime.text);
            Assert.Equal("INITIAL", stat.StateName[stat.CurrentState]);
        }

        [Fact]
        public void EachCaseGetsItsOwnStatesAndTheNewPatientsEyesFollowStateOne()
        {
            // Case 2 of category 2, moved to SED2, lists Midazolam and Fentanyl as bad drugs in
            // slot 6.
            StartCase(2);
            Run("call GameScript StatHolderScript.StartTransition SED2");
            Assert.Equal("Midazolam,Fentanyl", stat.StateBadDrugs[6]);

            AcceptCase(1);
            // The range 1..7 covers indices 1 to 6. Case 1 has five states, so slot 6 is null.
            // Accepting a new case replaces the state tables rather than merging them, which also
            // clears the bad drug left in slot 6.
            Assert.Equal(new[] { "START", "INITIAL", "IVACCESS", "PREO2", "SED1", null }, stat.StateName[1..7]);
            Assert.Equal("Naloxone", stat.StateBadDrugs[2]);
            Assert.Null(stat.StateBadDrugs[6]);
            // `[^1]` is the last trigger set on the new patient's Animator.
            Assert.Equal("EyesOpen", Script<Animator>("Male1").triggers[^1]);
        }

        [Fact]
        public void ChartTabsOnTheNewerLayoutWithTheEvaluationBonusOnce()
        {
            StartCase();
            host.Wait(1f);
            Assert.True(stat.GameUINew.activeSelf);

            // The tutorial's own views of the chart neither log nor score.
            string log = stat.CaseLog;
            // Runs the tutorial for 14.5 s. The chart views the tutorial opens neither add to the
            // log nor change the score. The second `HelpTutorial` call stops the tutorial.
            Run("call SedationCaseSelect SedationCaseSelect.HelpTutorial", "wait 14.5");
            Assert.Equal("0", stat.CaseScore.text);
            Assert.Equal(log, stat.CaseLog);
            Run("call SedationCaseSelect SedationCaseSelect.HelpTutorial");

            // Turning on the ECG checkbox adds the sentence about the leads being in place to the
            // patient text.
            Run("toggle ECGCheckbox on", "call SedationCaseSelect SedationCaseSelect.ViewPatient Patient");
            string patient = Text("CaseDetailTextClip");
            Assert.StartsWith("The patient is awake and anxious.", patient);
            Assert.Contains("Skin is warm and slightly moist.", patient);
            Assert.Contains("The ECG leads are in place.", patient);
            Assert.Contains("Timeout has not been completed for this case.", patient);
            // Each patient view is appended to the log, followed by a blank line and a row of
            // asterisks.
            Assert.EndsWith(patient + "\n\n***********************************************", stat.CaseLog);
            Assert.Equal("Patient Info", Script<Text>("ChartTitle").text);

            Run("call SedationCaseSelect SedationCaseSelect.ViewCaseHelp CaseHelp");
            Assert.StartsWith("Attach the monitors and start an IV.", Text("CaseDetailTextClip"));

            // The evaluation is viewed twice. Both views are logged, but the +100 bonus is given
            // only once.
            Run("call SedationCaseSelect SedationCaseSelect.ViewEvaluation Evaluation", "call SedationCaseSelect SedationCaseSelect.ViewEvaluation Evaluation");
            Assert.Equal(stat.CasePreEval, Text("CaseDetailTextClip"));
            Assert.Equal("100", stat.CaseScore.text);
            Assert.Equal(2, Regex.Matches(stat.CaseLog, "Reviewed the pre-procedure evaluation").Count);
            Assert.Single(Regex.Matches(stat.CaseLog, @"\(\+100 points\)"));

            Run("call SedationCaseSelect SedationCaseSelect.ViewLearning Learning");
            Assert.StartsWith("Assess the patient before sedation.", Text("CaseDetailTextClip"));

            Run("call SedationCaseSelect SedationCaseSelect.ViewOAAS OAAS");
            Assert.True(Named("OAASViewNew").activeSelf);
            Assert.False(Named("NormalScrollDownNew").activeSelf);

            Run("call SedationCaseSelect SedationCaseSelect.ViewCaseLog");
            Assert.Equal(stat.CaseLog, Text("CaseDetailTextClip"));
            Assert.True(stat.SaveLogButtonNew.activeSelf);

            Run("call SedationCaseSelect SedationCaseSelect.GetAboutInfo", "wait 0.1");
            Assert.StartsWith("This simulator lets you practise procedural sedation", Text("AboutTextNew"));
            Assert.True(Named("AboutScrollDownNew").activeSelf);
        }

        [Fact]
        public void CaseTextSizeStepsByOneWithin18To50()
        {
            // The starting size is 36, so one step gives 37. Twenty more steps would reach 57, but
            // the size stops at 50.
            Run("call SedationCaseSelect SedationCaseSelect.IncreaseCaseInfoFontNow 1");
            Assert.Equal(37f, Script<TMP_Text>("CaseInfo").fontSize);
            for (int n = 0; n < 20; n++)
            {
                Run("call SedationCaseSelect SedationCaseSelect.IncreaseCaseInfoFontNow 1");
            }
            Assert.Equal(50f, Script<TMP_Text>("CaseInfo").fontSize);

            AcceptCase(1);
            // The briefing text also starts at 36. Stepping down gives 35, and further steps stop
            // at 18.
            Run("call SedationCaseSelect SedationCaseSelect.IncreaseFontNow -1");
            Assert.Equal(35f, Script<TMP_Text>("CaseDetailText").fontSize);
            for (int n = 0; n < 20; n++)
            {
                Run("call SedationCaseSelect SedationCaseSelect.IncreaseFontNow -1");
            }
            Assert.Equal(18f, Script<TMP_Text>("CaseDetailText").fontSize);

            // Two fingers on the open briefing: spreading enlarges, closing shrinks, still held at 18.
            Run("pinch 40");
            Assert.Equal(19f, Script<TMP_Text>("CaseDetailText").fontSize);
            Run("pinch -40", "pinch -40");
            Assert.Equal(18f, Script<TMP_Text>("CaseDetailText").fontSize);
        }

        [Fact]
        public void QuickTutorialFollowsItsClipAndStops()
        {
            // At 3.6 s the tutorial has opened the newer layout's patient chart and its arrow.
            Run("call SedationCaseSelect SedationCaseSelect.HelpTutorial", "wait 3.6");
            Assert.True(Named("StopTutorialScreen2").activeSelf);
            Assert.True(stat.GameUINew.activeSelf);
            Assert.True(Named("PatientCourseInfoArrowNew").activeSelf);
            Assert.Equal("Patient Info", Script<Text>("ChartTitle").text);

            // HelpTutorial again stops it and closes what it opened.
            Run("call SedationCaseSelect SedationCaseSelect.HelpTutorial");
            Assert.False(Script<AudioSource>("QuickTutorialAudio").isPlaying);
            Assert.False(Named("PatientCourseInfoArrowNew").activeSelf);
            Assert.False(Named("StopTutorialScreen2").activeSelf);

            // After a restart, the monitor panel shows at 70.1 s and is hidden 3.1 s later. The
            // oxygen panel follows 7.5 s after that.
            Run("call SedationCaseSelect SedationCaseSelect.HelpTutorial", "wait 70.1");
            Assert.True(stat.MonitorUI.activeSelf);
            host.Wait(3.1f);
            Assert.False(stat.MonitorUI.activeSelf);
            Assert.True(Named("PatientCourseInfoArrowNew").activeSelf);
            host.Wait(7.5f);
            Assert.True(stat.OxygenUI.activeSelf);

            // The clip's end stops it; before a case the game UI is hidden again.
            host.Wait(70f);
            Assert.False(Script<SedationCaseSelect>("SedationCaseSelect").playtutorial);
            Assert.False(Named("PatientCourseInfoArrowNew").activeSelf);
            Assert.False(Named("StopTutorialScreen2").activeSelf);
            Assert.False(stat.OxygenUI.activeSelf);
            Assert.False(stat.GameUINew.activeSelf);
            Assert.False(stat.GameUI.activeSelf);
        }
    }

    /// <summary>A portrait screen keeps the older layout.</summary>
    public class CaseFlowPortraitTests : CaseFlowTest
    {
        /// <summary>
        /// A 720x1280 screen is taller than it is wide, which keeps the older layout.
        /// </summary>
        public CaseFlowPortraitTests() : base("--screen", "720x1280")
        {
        }

        [Fact]
        public void ChartTabsOnTheOlderLayoutAndSaveLogOnlyWithALog()
        {
            // The case is accepted but the clock is not started. So the log is empty and its save
            // button stays hidden.
            AcceptCase(2);
            Run("call SedationCaseSelect SedationCaseSelect.ViewCaseLog");
            Assert.Equal("", Text("CaseDetailText"));
            Assert.False(stat.SaveLogButton.activeSelf);
            // No bonus before the clock runs.
            Run("call SedationCaseSelect SedationCaseSelect.ViewEvaluation Evaluation");
            Assert.Equal("0", stat.CaseScore.text);

            // Starting the case from the briefing on this layout leaves `GameUINew` hidden and
            // hides the nitrous group. The nasal label reads "Nasal Cannula" here, where the
            // landscape tests read "Nasal Mask".
            Run("call SedationCaseSelect SedationCaseSelect.CloseCaseInfo Start", "wait 1");
            Assert.False(stat.GameUINew.activeSelf);
            Assert.True(stat.ShowCaseInfoUI.activeSelf);
            Assert.False(stat.NitrousGroup.activeSelf);
            Assert.Equal("Nasal Cannula", stat.NasalText.text);

            Run("call SedationCaseSelect SedationCaseSelect.ViewCaseLog");
            Assert.True(stat.SaveLogButton.activeSelf);
            Assert.Equal(stat.CaseLog, Text("CaseDetailText"));

            Run("call SedationCaseSelect SedationCaseSelect.ViewPatient Patient");
            Assert.StartsWith("The patient is awake and a little anxious.", Text("CaseDetailText"));
            Assert.Contains("The ECG monitor has not been started for this case.", Text("CaseDetailText"));
            // The save-log button shows only on the log tab, so switching to the patient tab hides
            // it again.
            Assert.False(stat.SaveLogButton.activeSelf);

            Run("call SedationCaseSelect SedationCaseSelect.ViewOAAS OAAS");
            Assert.True(Named("OAASView").activeSelf);
            Assert.False(Named("NormalScrollDown").activeSelf);

            Run("call SedationCaseSelect SedationCaseSelect.GetAboutInfo", "wait 0.1");
            Assert.StartsWith("This simulator lets you practise procedural sedation", Text("AboutText"));
            Assert.True(Named("AboutScrollDown").activeSelf);
        }
    }

    /// <summary>The service down: the case list's and About's retries end in the connection message.</summary>
    public class CaseFlowOfflineTests : CaseFlowTest
    {
        /// <summary>
        /// The `--url` setting replaces the service address, and every request made here is
        /// expected to fail.
        /// </summary>
        public CaseFlowOfflineTests() : base("--url", "http://127.0.0.1:9/x")
        {
        }

        [Fact]
        public void CaseListRetriesEndInTheConnectionMessage()
        {
            // There is no wait before the first check, so the first failure message is already
            // showing.
            Run("select CaseTypeDropDown 2", "call SedationCaseSelect SedationCaseSelect.ChangeCaseTypeNow");
            Assert.Equal("Error Connecting to the server. Retry in 3 seconds...", Text("CaseInfo"));
            // At 9.5 s the message is still a retry notice. By 10.5 s it has changed to the final
            // connection message, and the case list stays hidden.
            host.Wait(9.5f);
            Assert.StartsWith("Error Connecting to the server.", Text("CaseInfo"));
            host.Wait(1f);
            Assert.StartsWith("There was an issue connecting to the database server online.", Text("CaseInfo"));
            Assert.False(Named("SelectCaseDropDown").activeSelf);

            // About on the newer layout (opened here by the tutorial) tells the same in its own text.
            Run("call SedationCaseSelect SedationCaseSelect.HelpTutorial", "wait 3.6", "call SedationCaseSelect SedationCaseSelect.GetAboutInfo");
            Assert.Equal("Error Connecting to the server. Retry in 3 seconds...", Text("AboutTextNew"));
            host.Wait(10.5f);
            Assert.StartsWith("There was an issue connecting to the database server online.", Text("AboutTextNew"));
        }
    }
}
