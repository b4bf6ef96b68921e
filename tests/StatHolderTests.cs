/*
 * Checks StatHolderScript's state machine, its delayed state start and the case clock, each after
 * starting case 1 of category 1. Tests call its methods directly or run its coroutines, then
 * advance time with host.Wait.
 */
using Xunit;

namespace Tests
{
    /// <summary>StatHolderScript's own rules: state transitions, the delayed start and the case clock.</summary>
    public class StatHolderTests : SceneTest
    {
        [Fact]
        public void StartTransitionMovesToANamedStateWithItsBadDrugsAndRhythm()
        {
            StartCase();
            // After the start, the case is in INITIAL, Naloxone is its bad drug, the ECG holds 50
            // heights and the start message is in the log.
            Assert.Equal("INITIAL", stat.StateName[stat.CurrentState]);
            Assert.Equal(new[] { "Naloxone" }, stat.BadDrugRow);
            Assert.Equal(50, stat.EcgIIHt.Count);
            Assert.Contains("3", stat.EcgTag);
            Assert.Contains(stat.RecordMsg[2], stat.CaseLog);

            // SED1 is state 5; moving to it clears the bad drugs and triggers the patient's
            // EyesClosed animation, while an unknown name leaves state 5 in place.
            stat.StartTransition("SED1");
            Assert.Equal(5, stat.CurrentState);
            Assert.Equal(new[] { "" }, stat.BadDrugRow);
            Assert.Contains("EyesClosed", stat.SelectedPatient.GetComponent<UnityEngine.Animator>().triggers);

            stat.StartTransition("NOSUCHSTATE");
            Assert.Equal(5, stat.CurrentState);
        }

        [Fact]
        public void WaitStartStateActsOnlyAfterItsWait()
        {
            StartCase();
            stat.StartCoroutine(stat.WaitStartState(2, "startdrug"));
            stat.StartCoroutine(stat.WaitStartState(3, "PREO2"));
            // Waits of 1.9 and then 0.2 seconds bracket the 2-second start, and PREO2 arrives only
            // after the 3-second one.
            host.Wait(1.9f);
            Assert.False(stat.GiveDrugNow);
            host.Wait(0.2f);
            Assert.True(stat.GiveDrugNow);
            Assert.Equal("INITIAL", stat.StateName[stat.CurrentState]);
            host.Wait(1f);
            Assert.Equal("PREO2", stat.StateName[stat.CurrentState]);
        }

        [Fact]
        public void ClockShowsMinutesAndSecondsAndPredictsOnceASecond()
        {
            StartCase();
            // With a bolus and an IV rate of 3600 per hour, each prediction adds 2 to the fluids.
            Run("call GameScript StatHolderScript.SetBolus 1", "call GameScript StatHolderScript.SetIVRate 3600");
            float fluids = stat.pddTfluids;
            // Sixty-five seconds read as 01:05, and 65 predictions at 2 each add about 130, with 2
            // of slack either way.
            host.Wait(65f);
            Assert.Equal("01:05", stat.CaseTime.text);
            Assert.InRange(stat.pddTfluids - fluids, 128f, 132f);
        }
    }
}
