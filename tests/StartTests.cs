using Xunit;

namespace Tests
{
    /// <summary>The start: the scene with the service stand-in on a loopback port, driven by its commands.</summary>
    public class StartTests : SceneTest
    {
        [Fact]
        public void DoorOpensCaseSelectionAndWhiteBoardTheBriefing()
        {
            Assert.StartsWith("http://127.0.0.1:", host.Url);
            Assert.Contains("active=True", Run("click OR_Conference_Door1", "show SelectCaseTypeUI"));
            Assert.True(stat.disablezoom);

            Run("click WhiteBoard");
            Assert.True(Named("CaseInfoMenu").activeSelf);
            Assert.False(stat.GameUI.activeSelf);
            // Before any case the briefing shows the patient tab, so it can be closed.
            Run("call SedationCaseSelect SedationCaseSelect.CloseCaseInfo Start");
            Assert.Equal("Continue", stat.StartButtonText.text);
        }
    }
}
