using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

namespace Tests
{
    /// <summary>The drug panel, the drug effects, the monitor traces and the patient's panels.</summary>
    public class DrugMonitorTests : SceneTest
    {
        DrugSelect drugs => Script<DrugSelect>("DrugSelect");
        string recent => Script<Text>("RecentDrugsGiven").text;

        // Opens the drug panel and loads the drug list: "Select Drug", Albuterol, Midazolam, Fentanyl, Ephedrine, Naloxone.
        void LoadDrugs()
        {
            Run("call DrugSelect DrugSelect.OpenDrugs", "call DrugSelect DrugSelect.GetDrugData", "wait 0.02");
        }

        // Chooses drug N of the list and dose option M, then gives it; returns what it added to the recent-drugs line.
        string Give(int drug, int dose)
        {
            string before = recent;
            Run("select DrugDropDown " + drug, "call DrugSelect DrugSelect.SelectDrugNew", "select DrugDoseDropDown " + dose,
                "call DrugSelect DrugSelect.AcceptDrug");
            return recent.Substring(before.Length);
        }

        // The newest points of a monitor line (index 0 is the newest, at the right edge).
        static float[] Ys(string line, int count)
        {
            LineRenderer points = Script<LineRenderer>(line);
            return Enumerable.Range(0, count).Select(n => points.GetPosition(n).y).ToArray();
        }

        // Where a value lands on a line 100 high whose range is yMin..yMax, measured from the middle.
        static float Y(float value, float yMin, float yMax)
        {
            return ((value - yMin) / (yMax - yMin) - 0.5f) * 100;
        }

        void ConnectMonitor()
        {
            Run("click Monitor", "toggle ECGCheckbox on", "toggle SPO2Checkbox on", "toggle ETCO2Checkbox on",
                "toggle OxygenNasalCheckBox on", "call GameScript StatHolderScript.SetOxygenFlow 4");
        }

        [Fact]
        public void DrugListOpensThePanelAndLoadsTheNames()
        {
            Run("call DrugSelect DrugSelect.OpenDrugs");
            Assert.True(stat.DrugInfoMenu.activeSelf);
            Assert.False(stat.GameUI.activeSelf);
            Assert.True(stat.disablezoom);
            Assert.Contains("options=[Select Drug / Albuterol / Midazolam / Fentanyl / Ephedrine / Naloxone]",
                Run("call DrugSelect DrugSelect.GetDrugData", "wait 0.02", "show DrugDropDown"));

            Run("call DrugSelect DrugSelect.OpenDrugs");
            Assert.False(stat.DrugInfoMenu.activeSelf);
            Assert.True(stat.GameUI.activeSelf);
            Assert.False(stat.disablezoom);
            // Closing the list puts the camera back to its home view, the widest field of view.
            Assert.Contains("fieldOfView=74 position=(1100, 600, -100)", Run("show uiCamera"));
            Assert.Contains("options=[Albuterol / Midazolam / Fentanyl / Ephedrine / Naloxone]",
                Run("call DrugSelect DrugSelect.GetDrugNames", "wait 0.02", "show DrugDropDown"));
        }

        [Fact]
        public void ChoosingADrugShowsItsTextUnitAndDoses()
        {
            LoadDrugs();
            Run("select DrugDropDown 2", "call DrugSelect DrugSelect.SelectDrugNew");
            Assert.StartsWith("Midazolam\nA short acting benzodiazepine", drugs.DrugInfoText.text);
            Assert.Equal("mg IV", drugs.DrugDoseText.text);
            Assert.Contains("options=[0 / 1 / 2 / 3 / 4 / 5]", Run("show DrugDoseDropDown"));

            // The older path asks the service for the one drug.
            Run("select DrugDropDown 3", "call DrugSelect DrugSelect.SelectDrug", "wait 0.02");
            Assert.StartsWith("Fentanyl\nA potent short acting opioid", drugs.DrugInfoText.text);
            Assert.Equal("mcg IV", drugs.DrugDoseText.text);
            Assert.Contains("options=[0 / 25 / 50 / 75 / 100]", Run("show DrugDoseDropDown"));
        }

        [Fact]
        public void GivingADrugLogsAndScoresItAndItsBolusFollowsTwoSecondsLater()
        {
            StartCase();
            LoadDrugs();
            // The first drug of the list, not an IV drug.
            Assert.Equal("\n\nAlbuterol (2 puff by nebuilzer) Time: 00:00", Give(1, 2));
            Assert.False(stat.DrugInfoMenu.activeSelf);
            Assert.Equal("100", stat.CaseScore.text);
            Assert.Contains("You administered Albuterol (2 puff by nebuilzer)", stat.CaseLog);
            Assert.Contains("You administered Albuterol (+100 points)", stat.CaseLog);
            Assert.Empty(drugs.userDrugList);

            host.Wait(2f);
            DrugSelect.UserDrugAdmin given = Assert.Single(drugs.userDrugList);
            Assert.Equal("Albuterol", given.drugName);
            Assert.Equal(2f, given.BolusLevel);
            Assert.Equal("DrugEffect.hr", given.drugEffect);
            Assert.Equal("00:02", stat.DrugTime.text);
            Assert.True(stat.DrugTimeBox.activeSelf);

            Run("call DrugSelect DrugSelect.OpenDrugs", "call DrugSelect DrugSelect.CancelDrug Cancel");
            Assert.False(stat.DrugInfoMenu.activeSelf);
        }

        [Fact]
        public void GivenDrugsActAfterTheWaitAndMoveTheVitalsEachSecond()
        {
            StartCase();
            LoadDrugs();
            Run("call GameScript StatHolderScript.SetIVRate 100");
            Give(2, 5);
            host.Wait(45f);
            Assert.False(stat.GiveDrugNow);
            Assert.Equal(0f, stat.pddMIC);
            Assert.Equal(88f, stat.pddHR);

            host.Wait(2f);
            Assert.True(stat.GiveDrugNow);
            float mic = stat.pddMIC;
            Assert.True(mic > 0);
            host.Wait(1f);
            Assert.True(stat.pddMIC > mic);
            Assert.Equal(stat.pddMIC + stat.prpNitrous, stat.pddTsed);
            Assert.Equal(88f, stat.pddHR);
            Assert.Equal(136f, stat.pddABPs);
        }

        [Fact]
        public void MonitorClickedShowsTheTracesOfTheRhythm()
        {
            StartCase();
            ConnectMonitor();
            Assert.True(stat.MonitorUI.activeSelf);
            Assert.True(stat.ECGConnected);
            host.Wait(3f);
            // The R wave of lead II (900 / 30 = 30, drawn downward), the pleth pulse and a breath of CO2.
            Assert.Equal(Y(-30, -40, 40), Ys("LineII", 50).Min(), 1);
            Assert.True(Ys("LineV5", 50).Min() < -20);
            Assert.Equal(Y(103, 0, 130), Ys("LinePleth", 50).Max(), 1);
            Assert.Equal(Y(4, 0, 6), Ys("LineCO2", 150).Max(), 1);
        }

        [Fact]
        public void OxygenTankOpensItsPanelAndThePanelSettersReachTheChart()
        {
            StartCase();
            Run("click OxygenTank");
            Assert.True(stat.OxygenUI.activeSelf);
            Assert.False(stat.GameUI.activeSelf);

            Run("toggle OxygenNasalCheckBox on", "call GameScript StatHolderScript.SetOxygenFlow 4",
                "call GameScript StatHolderScript.StartProcedure", "call SedationCaseSelect SedationCaseSelect.ViewPatient Patient");
            // The patient tab, logged while the case runs.
            Assert.Contains("Supplemental oxygen administered, O2 Flow: 4LPM", stat.CaseLog);
            Assert.Contains("The procedure has started.", stat.CaseLog);
        }

        [Fact]
        public void ClickingThePatientInACaseGetsAThumbsUp()
        {
            StartCase();
            Run("click Patient");
            Assert.Contains("ThumbsUp", stat.SelectedPatient.GetComponent<Animator>().triggers);
            Assert.Contains("The patient gave a thumbs up.", stat.CaseLog);
        }

        [Fact]
        public void IvDrugWithoutIvBadDrugAndDoseZeroAreRefusedOrCostPoints()
        {
            StartCase();
            LoadDrugs();
            // Midazolam goes IV: refused before the IV is started, -100.
            Assert.Equal("\n\n** Please make sure IV has been started. **\n** Please select amount **", Give(2, 1));
            Assert.Equal("-100", stat.CaseScore.text);
            Assert.Contains("You attempted to administered Midazolam prior to starting IV (-100 points)", stat.CaseLog);
            Assert.True(stat.DrugInfoMenu.activeSelf);

            // Dose 0 gives nothing and costs nothing.
            Run("call GameScript StatHolderScript.SetIVRate 100");
            Assert.Equal("\n** Please select amount **", Give(2, 0));
            Assert.Equal("-100", stat.CaseScore.text);
            Assert.True(stat.DrugInfoMenu.activeSelf);

            // Naloxone is bad in INITIAL: given, with -100.
            Assert.EndsWith("\n** Bad Drug Given ** Naloxone", Give(5, 1));
            Assert.Equal("-200", stat.CaseScore.text);
            Assert.True(stat.BadDrugGiven);
            Assert.Contains("Naloxone (**Bad Drug Given **)Naloxone (-100 points)", stat.CaseLog);
            host.Wait(2f);
            Assert.Equal("Naloxone", Assert.Single(drugs.userDrugList).drugName);
        }

        [Fact]
        public void ABadDrugCostsPointsWhereverItStandsInTheStatesList()
        {
            // Case 201's SED2 lists Midazolam,Fentanyl.
            StartCase(2);
            LoadDrugs();
            Run("call GameScript StatHolderScript.StartTransition SED2", "call GameScript StatHolderScript.SetIVRate 100");
            Assert.EndsWith("\n** Bad Drug Given ** Fentanyl", Give(3, 1));
            Assert.Equal("-100", stat.CaseScore.text);
            Assert.DoesNotContain("(+100 points)", stat.CaseLog);
        }

        [Fact]
        public void ADoseAfterTheBolusTimeRestartsItAndOneWithinItAddsToIt()
        {
            StartCase();
            LoadDrugs();
            Run("call GameScript StatHolderScript.SetIVRate 100");
            // Ephedrine acts for 60 s; doses 5, 10, ... mg.
            Give(4, 1);
            host.Wait(2f);
            DrugSelect.UserDrugAdmin bolus = Assert.Single(drugs.userDrugList);
            float first = bolus.BolusTime;

            // Past BolusTime + 60 s the next dose starts the bolus over.
            host.Wait(first + 58.5f - stat.timer);
            Give(4, 2);
            host.Wait(2f);
            Assert.Single(drugs.userDrugList);
            Assert.Equal(10f, bolus.BolusLevel);
            float restarted = bolus.BolusTime;
            Assert.True(restarted >= first + 60);

            // Within its time a dose adds to the level and moves the bolus time 20 s back.
            Give(4, 1);
            host.Wait(2f);
            Assert.Single(drugs.userDrugList);
            Assert.Equal(15f, bolus.BolusLevel);
            Assert.Equal(restarted - 20, bolus.BolusTime);
            Assert.Equal("100", stat.CaseScore.text);
        }

        [Fact]
        public void EachDrugKindMovesItsOwnValueAndCprHoldsHeartRateAndPressure()
        {
            StartCase();
            // 70 of each drug at E100 1 for a 70 kg patient: the effect is the magnitude; 30 s in, the drugs act.
            float given = stat.timer - 30;
            drugs.userDrugList.Add(new DrugSelect.UserDrugAdmin(0, 70, 70, true, given, "mg IV", 2, 1, 60, "DrugEffect.hr", 30, "hr"));
            drugs.userDrugList.Add(new DrugSelect.UserDrugAdmin(1, 70, 70, true, given, "mg IV", 5, 1, 60, "DrugEffect.bp", 30, "bp"));
            drugs.userDrugList.Add(new DrugSelect.UserDrugAdmin(2, 70, 70, true, given, "mg IV", 1, 1, 60, "DrugEffect.mic", 30, "mic"));
            stat.GiveDrugNow = true;
            drugs.PredictDrugDeltas();
            // Each call moves a value 2% (the MIC 3%) of the way to its drugs' effect.
            Assert.Equal(0.04f, stat.pddDeltaHR, 4);
            Assert.Equal(0.1f, stat.pddDeltaBP, 4);
            Assert.Equal(0.03f, stat.pddMIC, 4);
            Assert.Equal(88.04f, stat.pddHR, 3);
            Assert.Equal(136.1f, stat.pddABPs, 3);
            Assert.Equal(80.1f, stat.pddABPd, 3);

            Run("call GameScript StatHolderScript.DoCPR True");
            drugs.PredictDrugDeltas();
            Assert.Equal(102f, stat.pddHR);
            Assert.Equal(64f, stat.pddABPs);
            Assert.True(stat.pddABPd > 80f);

            Run("call GameScript StatHolderScript.DoCPR False");
            drugs.PredictDrugDeltas();
            Assert.True(stat.pddHR > 88f && stat.pddHR < 89f);
        }

        [Fact]
        public void TracesGoFlatWhenToggledOffOrDisconnected()
        {
            // Before a case the CO2 line has no breaths to draw: it scrolls flat.
            ConnectMonitor();
            host.Wait(1.5f);
            Assert.All(Ys("LineCO2", 50), y => Assert.Equal(-50f, y));

            StartCase();
            ConnectMonitor();
            host.Wait(3f);
            Run("toggle ECGCheckbox off", "toggle SPO2Checkbox off", "toggle ETCO2Checkbox off", "wait 1");
            Assert.All(Ys("LineV5", 50), y => Assert.Equal(0f, y));
            Assert.All(Ys("LineII", 50), y => Assert.Equal(0f, y));
            Assert.All(Ys("LinePleth", 50), y => Assert.Equal(-50f, y));
            Assert.All(Ys("LineCO2", 50), y => Assert.Equal(-50f, y));

            // Drawing again, then the leads come off.
            Run("toggle ECGCheckbox on", "toggle SPO2Checkbox on", "toggle ETCO2Checkbox on", "wait 3");
            Assert.True(Ys("LineII", 50).Min() < -30);
            stat.ECGConnected = false;
            host.Wait(1f);
            Assert.All(Ys("LineII", 50), y => Assert.Equal(0f, y));
            Assert.All(Ys("LinePleth", 50), y => Assert.Equal(-50f, y));
            Assert.All(Ys("LineCO2", 50), y => Assert.Equal(-50f, y));
        }

        [Fact]
        public void ShockAddsItsOverlayAndTheSyncedShockWaitsForTheRWave()
        {
            StartCase();
            Run("click Monitor", "toggle ECGCheckbox on", "toggle SPO2Checkbox on", "wait 0.5");
            NewPulseLineRenderer pleth = Script<NewPulseLineRenderer>("LinePleth");

            // Unsynced: the -30 overlay follows at once; the overlay moves one step a sample, whatever the number of traces.
            Run("call GameScript StatHolderScript.Shock", "wait 0.5");
            int step = stat.simHemoZapCount;
            Assert.InRange(step, 21, 69);
            Assert.Equal(Y(Math.Abs(int.Parse(stat.SpHt[pleth.o])) + 73 - 30, 0, 130), Ys("LinePleth", 1)[0], 2);
            host.Wait(0.2f);
            Assert.Equal(step + 10, stat.simHemoZapCount);
            host.Wait(2.4f);
            Assert.Equal(0, stat.simHemoZapCount);

            // Synced, given just past an R wave: held at 20 until the point under the sync carries the R tag.
            Run("toggle SyncCheckbox on");
            for (int n = 0; n < 50 && stat.simHemoCurrentPoint != 20; n++)
            {
                host.Wait(0.02f);
            }
            Run("call GameScript StatHolderScript.Shock");
            int held = 0;
            for (; held < 100 && stat.simHemoZapCount <= 20; held++)
            {
                Assert.NotEqual("3", stat.EcgTag[stat.simHemoCurrentPoint]);
                host.Wait(0.02f);
            }
            Assert.True(stat.simHemoZapCount > 20);
            Assert.Equal("3", stat.EcgTag[stat.simHemoCurrentPoint]);
            Assert.True(held > 30);
        }

        [Fact]
        public void OxygenPanelIsRefusedWhileAnotherPanelIsOpen()
        {
            foreach (GameObject panel in new[] { stat.SelectCaseTypeUI, stat.SelectCaseUI, stat.LoginUI, stat.MenuUI })
            {
                panel.SetActive(true);
                Run("click OxygenTank");
                Assert.False(stat.OxygenUI.activeSelf);
                panel.SetActive(false);
            }
            Run("click OxygenTank");
            Assert.True(stat.OxygenUI.activeSelf);
        }
    }
}
