/*
 * Checks the scene's smaller behaviours end to end: the TV player, character views and the chair,
 * prop animations, UI input flags, the dropdown, on-screen layout, and the bubble and wheel
 * effects. Each test gets a fresh scene from the SceneTest base, drives it with text commands
 * passed to Run, and then reads results from the shared StatHolderScript, from objects found by
 * name, or from their components. A second class repeats the layout checks on a 720x1280 screen,
 * where the case start shows a different set of panels.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;
using Xunit;

namespace Tests
{
    /// <summary>The scene's small scripts: TV, characters and camera, props, UI input and layout, effects.</summary>
    public class SceneScriptsTests : SceneTest
    {
        [Fact]
        public void TvPlaysPausesSeeksReplaysAndPausesInTheEvalRoom()
        {
            VideoPlayer video = stat.videoPlayer.GetComponent<VideoPlayer>();
            // The TV must be in full screen before PlayButton is clicked; after a second of play,
            // both the TV UI and playback are checked.
            Run("click FullScreenTV", "click PlayButton", "wait 1");
            Assert.True(stat.TVUI.activeSelf);
            Assert.True(video.isPlaying);
            // A second PlayButton click toggles playback off.
            Run("click PlayButton");
            Assert.False(video.isPlaying);

            // Pressing and dragging the progress bar with the pointer at x 640 pauses playback,
            // raises MobileOn while held, and seeks; the test expects 60 seconds when both values
            // are rounded to one decimal place.
            Run("mouse 640 10", "down ProgressBar", "drag ProgressBar");
            Assert.True(stat.MobileOn);
            Assert.False(video.isPlaying);
            Assert.Equal(60, video.time, 1);
            // Releasing the bar resumes playback and clears MobileOn.
            Run("up ProgressBar");
            Assert.True(video.isPlaying);
            Assert.False(stat.MobileOn);

            // Replay hides MainLogo and restarts from the beginning; the 0.03-second range allows
            // a little playback after the click.
            Run("wait 1", "click ReplayButton");
            Assert.False(stat.MainLogo.activeSelf);
            Assert.True(video.isPlaying);
            Assert.InRange(video.time, 0, 0.03);
            // Walking the third-person controller into the eval room is enough to pause the TV.
            Run("enter EvalRoom ThirdPersonController");
            Assert.False(video.isPlaying);

            // For both objects, MobileOn follows the press: it is set on down and cleared on up.
            foreach (string name in new[] { "ConferenceTV", "MenuClip" })
            {
                Run("down " + name);
                Assert.True(stat.MobileOn);
                Run("up " + name);
                Assert.False(stat.MobileOn);
            }
        }

        [Fact]
        public void CharactersSwitchViewsChairSeatsAndTheUiCameraZoomsAndPans()
        {
            Camera ui = stat.uiCamera.GetComponent<Camera>();
            // The UI camera's field of view starts at 74, the home value checked in the clamp
            // test; one scroll unit takes 5 off, giving 69, and a pinch of 50 takes 4 more, giving
            // 65.
            Run("scroll 1");
            Assert.Equal(69f, ui.fieldOfView);
            // Holding the pointer while moving it from the centre to the right edge pans the
            // camera, so its x falls below the home 1100.
            Run("pinch 50", "mouse 640 360 held", "mouse 1280 360 held", "wait 0.2");
            Assert.Equal(65f, ui.fieldOfView);
            Assert.True(stat.uiCamera.transform.position.x < 1100f);

            // Moving the pointer without holding tilts TiltWindow and places Hand at the world
            // point 10 pixels right of and above the pointer, at depth 0.4.
            Run("mouse 1280 360", "wait 0.1");
            Assert.True(Named("TiltWindow").transform.localRotation.y > 0f);
            Assert.Equal(Camera.main.ScreenToWorldPoint(new Vector3(1290, 370, 0.4f)), Named("Hand").transform.position);

            // SurgeonA switches to its own view and disables the FPS controller; SurgeonB switches
            // back; SurgeonD opens the monitor UI.
            Run("click SurgeonA");
            Assert.True(Named("SurgeonAView").activeSelf);
            Assert.False(Named("FPSController").activeSelf);
            Run("click SurgeonB");
            Assert.False(Named("SurgeonAView").activeSelf);
            Assert.True(Named("FPSController").activeSelf);
            Run("click SurgeonD");
            Assert.True(stat.MonitorUI.activeSelf);
            // The monitor UI is hidden first, so the Patient click is checked with that panel
            // closed; the click opens the drug info menu.
            Run("call GameScript StatHolderScript.HideMonitorUI False", "click Patient");
            Assert.True(stat.DrugInfoMenu.activeSelf);

            Run("click Chair");
            // Sitting moves the player to the seat and brings the follow camera in to a distance
            // of 1 and a height of 6; the expected camera y of 57.54 equals the seat's 51.54 plus
            // that 6, checked to three decimals.
            Assert.Equal(new Vector3(129.51f, 51.54f, 2.55f), stat.MainPlayer.transform.position);
            Gaia.CameraController follow = stat.MainCamera.GetComponent<Gaia.CameraController>();
            Assert.Equal(1f, follow.distance);
            Assert.Equal(6f, follow.targetHeight);
            Assert.Equal(57.54f, stat.MainCamera.transform.position.y, 3);
            Assert.False(stat.MainPlayerNurse.activeSelf);
            Assert.True(stat.MenuUI.activeSelf);
        }

        [Fact]
        public void CameraViewIsRefusedWhileTheBriefingOrCaseSelectionIsOpen()
        {
            // While the briefing (CaseInfoMenu) is open, clicks on SurgeonA and SurgeonD leave it
            // in place.
            Run("click WhiteBoard", "click SurgeonA", "click SurgeonD");
            Assert.True(stat.CaseInfoMenu.activeSelf);
            // After the briefing closes, the door opens case selection; while that is open,
            // neither surgeon click changes the view or opens the monitor UI.
            Run("call GameScript StatHolderScript.HideCaseInfoUI False", "click OR_Conference_Door1", "click SurgeonA", "click SurgeonD");
            Assert.True(stat.SelectCaseTypeUI.activeSelf);
            Assert.False(Named("SurgeonAView").activeSelf);
            Assert.True(Named("FPSController").activeSelf);
            Assert.False(stat.MonitorUI.activeSelf);
        }

        [Fact]
        public void ChairSeatsThePlayerOnlyOnce()
        {
            Run("click Chair");
            Quaternion seated = stat.MainPlayer.transform.localRotation;
            // ShowMenu False hides the menu that the first seating opened, so a second seating
            // would show it again; instead, both the menu and the rotation stay as they were.
            Run("call GameScript StatHolderScript.ShowMenu False", "click Chair");
            Assert.Equal(seated, stat.MainPlayer.transform.localRotation);
            Assert.False(stat.MenuUI.activeSelf);
        }

        [Fact]
        public void ZoomIsClampedAndFullZoomOutReturnsHome()
        {
            Camera ui = stat.uiCamera.GetComponent<Camera>();
            // Scroll 10 and pinch 100 together ask for far more zoom than allowed, and the field
            // of view stops at 20.
            Run("scroll 10", "pinch 100");
            Assert.Equal(20f, ui.fieldOfView);
            // After a pan, pinch -100 widens the view by 8 to 28, the same 0.08 per pinch unit as
            // the earlier step of 4 for 50; the camera stays away from home x 1100.
            Run("mouse 640 360 held", "mouse 1280 360 held", "wait 0.2", "mouse 640 360", "pinch -100");
            Assert.Equal(28f, ui.fieldOfView);
            Assert.NotEqual(1100f, stat.uiCamera.transform.position.x);
            // Scrolling fully out clamps at 74 and also puts the camera back at its home position.
            Run("scroll -10");
            Assert.Equal(74f, ui.fieldOfView);
            Assert.Equal(new Vector3(1100, 600, -100), stat.uiCamera.transform.position);
        }

        [Fact]
        public void PanningStopsAtItsLimits()
        {
            Transform camera = stat.uiCamera.transform;
            // Left and up: left runs until outerLeft 722, up until outerTop 810.
            Run("scroll 10", "mouse 640 360 held", "mouse 1280 0 held", "wait 3");
            // Each range allows up to 3.5 units past the limit, so the check holds whichever step
            // reaches it.
            Assert.InRange(camera.position.x, 718.5f, 722f);
            Assert.InRange(camera.position.y, 810f, 813.5f);
            Vector3 corner = camera.position;
            // A further second of holding changes nothing once both limits are reached.
            Run("wait 1");
            Assert.Equal(corner, camera.position);
            // Right and down: both run again, down until outerBottom 420.
            Run("mouse 0 720 held", "wait 1");
            Assert.True(camera.position.x > corner.x);
            Assert.True(camera.position.y < corner.y);
            // After three more seconds of holding toward the bottom, y has stopped within 3.5
            // below outerBottom.
            Run("wait 3");
            Assert.InRange(camera.position.y, 416.5f, 420f);
        }

        [Fact]
        public void PropsAnimateAndTheCaseMonitorOpensItsMenu()
        {
            List<string> logged = new List<string>();
            // Log messages are collected so the BlockClickUI click can be checked by what it logs.
            Application.logMessageReceived += (message, stack, type) => logged.Add(message);
            Run("click SideDoor", "click Stapler", "click Coffee", "click CaseInfoMonitor", "click BlockClickUI");
            // Each prop records the triggers it set; the coffee sets Drink and then Normal from a
            // single click.
            Assert.Equal(new[] { "Open" }, Script<Animator>("SideDoor").triggers);
            Assert.Equal(new[] { "Fall" }, Script<Animator>("Stapler").triggers);
            Assert.Equal(new[] { "Drink", "Normal" }, Script<Animator>("Coffee").triggers);
            // Clicking CaseInfoMonitor opens CaseMenuInfo.
            Assert.True(Named("CaseMenuInfo").activeSelf);
            Assert.Contains("Block Click", logged);
        }

        [Fact]
        public void DoorAndStaplerToggleAlternate()
        {
            // The door alternates Open and Close; the stapler's three clicks give four triggers,
            // so one of those clicks sets two.
            Run("click SideDoor", "click SideDoor", "click SideDoor", "click Stapler", "click Stapler", "click Stapler");
            Assert.Equal(new[] { "Open", "Close", "Open" }, Script<Animator>("SideDoor").triggers);
            Assert.Equal(new[] { "Fall", "Pickup", "Normal", "Fall" }, Script<Animator>("Stapler").triggers);
        }

        [Fact]
        public void UiInputFlagsDropdownListAndLandscapeLayout()
        {
            // Holding a UI button disables scroll controls until release; while the pointer is
            // over UI, controls stay disabled until it leaves.
            Run("down UIButtonClick");
            Assert.True(stat.DisableScrollControls);
            Run("up UIButtonClick", "overui on");
            Assert.False(stat.DisableScrollControls);
            Assert.True(stat.DisableControls);
            Run("overui off");
            Assert.False(stat.DisableControls);

            UIScrollDetect scroll = Script<UIScrollDetect>("UIScrollDetect");
            // A scroll over UIScrollDetect starts a timer that is still running at 0.9 seconds and
            // stopped by 1.1.
            Run("scroll 0.5 UIScrollDetect", "wait 0.9");
            Assert.True(scroll.starttimer);
            Run("wait 0.2");
            Assert.False(scroll.starttimer);

            // Opening the dropdown turns zoom off, shows each item's close control instead of its
            // label and sizes the list to 150 high; a second click destroys the list and turns
            // zoom back on.
            Run("click CaseTypeDropDown");
            Transform list = Named("CaseTypeDropDown").transform.Find("Dropdown List");
            Transform item = list.Find("Viewport/Content/Item");
            Assert.True(stat.disablezoom);
            Assert.True(item.Find("Item Close").gameObject.activeSelf);
            Assert.False(item.Find("Item Label").gameObject.activeSelf);
            Assert.Equal(150f, list.GetComponent<RectTransform>().sizeDelta.y);
            Run("click CaseTypeDropDown");
            Assert.Null(Named("Dropdown List"));
            Assert.False(stat.disablezoom);

            // The slider label shows the value as a whole percentage.
            Run("call SliderValue ShowSliderValue.UpdateLabel 0.5");
            Assert.Equal("50%", Script<Text>("SliderValue").text);

            RectTransform pinned = Script<RectTransform>("KeepOnScreen");
            // After KeepOnScreen is moved away, a short wait shows it anchored to the top-right
            // corner again at zero offset.
            pinned.anchoredPosition = new Vector2(30, 40);
            Run("wait 0.02");
            Assert.Equal(new Vector2(1, 1), pinned.anchorMin);
            Assert.Equal(new Vector2(1, 1), pinned.pivot);
            Assert.Equal(Vector2.zero, pinned.anchoredPosition);
            // The clipboard sits at x 1000 here, against 720 in the portrait class.
            Assert.Equal(new Vector3(1000, 600, 0), stat.ClipBoard.transform.position);

            GameUIScript layout = Script<GameUIScript>("GameUIScript");
            // The layout script has not started before a case; in landscape, the case start shows
            // the on-screen case menu, hides the tool table and EKG panel, and sets NewCaseMenu.
            Assert.False(layout.started);
            StartCase();
            Assert.True(layout.OnScreenCaseMenu.activeSelf);
            Assert.False(layout.ToolTable.activeSelf);
            Assert.False(layout.EKGUI.activeSelf);
            Assert.True(stat.NewCaseMenu);
        }

        [Fact]
        public void DropdownLeavesZoomOffWhileTheDrugOrCaseSelectionPanelIsOpen()
        {
            // Opening and shutting the dropdown must leave zoom off while the drug menu or case
            // selection is still open.
            Run("call DrugSelect DrugSelect.OpenDrugs", "click CaseTypeDropDown", "click CaseTypeDropDown");
            Assert.True(stat.DrugInfoMenu.activeSelf);
            Assert.True(stat.disablezoom);
            Run("call DrugSelect DrugSelect.OpenDrugs", "click OR_Conference_Door1", "click CaseTypeDropDown", "click CaseTypeDropDown");
            Assert.True(stat.SelectCaseTypeUI.activeSelf);
            Assert.True(stat.disablezoom);
        }

        [Fact]
        public void BubbleRisesAndIsDestroyedAboveTheWaterRenderQueueSetAndWheelSpins()
        {
            // The water material's render queue is expected to be 3000 at scene start.
            Assert.Equal(3000, Script<Renderer>("Water").sharedMaterial.renderQueue);
            GameObject bubble = Named("Bubble");
            // Within a second the bubble rises above 0.2; twenty seconds later it has been
            // destroyed, which Unity's object-to-bool conversion reports as false.
            Run("wait 1");
            Assert.True(bubble.transform.position.y > 0.2f);
            Run("wait 20");
            Assert.False(bubble);

            // Holding UpArrow for 0.2 seconds spins the wheel to -11 about x and sets the motion
            // amount to 0.11, both checked to three decimals.
            Run("key UpArrow down", "wait 0.2", "key UpArrow up");
            Rigidbody wheel = Script<Rigidbody>("Wheel");
            Assert.Equal(-11f, wheel.angularVelocity.x, 3);
            Assert.Equal(0.11f, Script<Renderer>("Wheel").material.GetFloat("_MotionAmount"), 3);
        }

        [Fact]
        public void BubbleIsDestroyedOnceTheCameraIsAboveTheWater()
        {
            GameObject bubble = Named("Bubble");
            // With the camera at y 6, one short wait is enough to destroy the bubble while it is
            // still below 1.
            Named("mainCamera").transform.position = new Vector3(0, 6, 0);
            Run("wait 0.02");
            Assert.True(bubble.transform.position.y < 1f);
            Assert.False(bubble);
        }

        [Fact]
        public void WheelMotionAmountIsClampedAtAQuarter()
        {
            Material material = Script<Renderer>("Wheel").material;
            // A one-second hold pushes the motion amount to its 0.25 limit, and holding DownArrow
            // for two seconds ends at -0.25 rather than below it.
            Run("key UpArrow down", "wait 1", "key UpArrow up");
            Assert.Equal(0.25f, material.GetFloat("_MotionAmount"));
            Run("key DownArrow down", "wait 2", "key DownArrow up");
            Assert.Equal(-0.25f, material.GetFloat("_MotionAmount"));
        }
    }

    /// <summary>The same scene on a portrait screen.</summary>
    public class PortraitSceneTests : SceneTest
    {
        /// <summary>
        /// The portrait screen setting is passed to the base constructor, which places it after the
        /// data-folder arguments.
        /// </summary>
        public PortraitSceneTests() : base("--screen", "720x1280")
        {
        }

        [Fact]
        public void PortraitLaysOutTheIconRowAndKeepsTheClipBoardOnScreen()
        {
            // In portrait, the clipboard sits at x 720, and the case start shows the tool table
            // and EKG panel instead of the case menu, moves the EKG panel, scales the menu to 0.8
            // and leaves NewCaseMenu unset.
            Assert.Equal(new Vector3(720, 600, 0), stat.ClipBoard.transform.position);
            GameUIScript layout = Script<GameUIScript>("GameUIScript");
            StartCase();
            Assert.True(layout.ToolTable.activeSelf);
            Assert.False(layout.OnScreenCaseMenu.activeSelf);
            Assert.True(layout.EKGUI.activeSelf);
            Assert.Equal(new Vector3(-130f, -434f, 0f), layout.EKGUI.transform.localPosition);
            Assert.Equal(new Vector3(0.8f, 0.8f, 0.8f), layout.MenuUI.transform.localScale);
            Assert.False(stat.NewCaseMenu);
        }
    }
}
