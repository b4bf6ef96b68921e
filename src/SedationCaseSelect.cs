/*
 * Runs the case picker and the case information panel of a sedation training scene, and plays a
 * narrated walkthrough of the interface. Case lists and the About text come from the server in
 * coroutines that retry up to five times. The chosen record's fields feed the patient model switch
 * in AcceptCase and the text views. Each view method writes into one of two layouts, picked by
 * whether statScript.GameUINew is active, and stores the target text in CaseInfoText, which the
 * pinch and button font controls then resize. Most shared state lives on the StatHolderScript
 * found in Start, so Start must run before anything else here.
 */
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using TMPro;

public class SedationCaseSelect : MonoBehaviour
{
	
	/// <summary>
	/// Scene components looked up by object name in Start. Most methods here read or write
	/// statScript, and the tutorial and stop paths use DrugSelect, so they need Start to have run
	/// first.
	/// </summary>
	StatHolderScript statScript ;
	SedationCaseSelect caseScript;
	ChangeCameraView cameraScript;
	
	/// <summary>
	/// ChartTitle and iPad are touched only in the branches taken when statScript.GameUINew is
	/// active: each view there opens the iPad and writes its own panel name into ChartTitle.
	/// </summary>
	public Text ChartTitle;
	public GameObject iPad;

	DrugSelect DrugSelect;

    string url;
    string getstring;
	string key;
	
	public GameObject QuickTutorialAudio;
	public bool playtutorial = false;
	/// <summary>
	/// Pointer arrows for the legacy layout. During the tutorial, PatientCourseInfoArrow keeps its
	/// x and gets fixed y values beside the side buttons, GameInfoArrow is placed 80 right of and
	/// 250 above whichever toolbar item is being described, and TimeOAASInfoArrow is put at fixed
	/// coordinates.
	/// </summary>
	public GameObject PatientCourseInfoArrow;
	public GameObject GameInfoArrow;
	public GameObject FormInfoArrow;
	public GameObject TimeOAASInfoArrow;
	public GameObject GameUIArrow;
	public GameObject CaseName;
	
	
	/// <summary>
	/// Arrows for the new layout. PatientCourseInfoArrowNew is the only one that gets moved, each
	/// time to 350 units left of its target at the target's height; the other three are only ever
	/// switched off here.
	/// </summary>
	public GameObject PatientCourseInfoArrowNew;
	public GameObject GameInfoArrowNew;
	public GameObject FormInfoArrowNew;
	public GameObject TimeOAASInfoArrowNew;
	public GameObject GameUIArrowNew;
	
	
	//UI
	public GameObject CaseInfo;
	/// <summary>
	/// CaseInfo shows the case list status and the selected case's introduction on the select
	/// screen; CaseInfoNew is touched only by the pinch and button font controls.
	/// </summary>
	public GameObject CaseInfoNew;
	public GameObject CaseDetailInfo;
	public GameObject CaseDetailInfo2;
	public GameObject CaseDetailInfo3;
	public GameObject CaseDetailInfo4;
	public GameObject CaseScrollFrame;
	/// <summary>
	/// Start y positions for scroll content. Each view copies the value for the active layout into
	/// usestartcaseinfoY, scrolls to the top, then writes that y into the content's local position;
	/// the three about values do the same for the About scroll views.
	/// </summary>
	public float startcaseinfoY = 0f;
	public float startcaseinfoClipY = 0f;
	public float usestartcaseinfoY = 0f;
	
	public float startaboutcaseinfoY = 0f;
	public float startaboutcaseinfoClipY = 0f;
	public float usestartaboutcaseinfoY = 0f;
	
	
	/// <summary>
	/// CaseInfoRow is shared between two steps: WaitForRequest fills it with the raw records of a
	/// case list, and ChangeCase later overwrites it with the pipe-separated fields of the one
	/// record that was picked.
	/// </summary>
	string[] CaseInfoRow;
	string[] CaseStateInfoRow;
	
	public string CaseInfoSel;
	public GameObject AboutText;
	public GameObject AboutTextNew;
	
	/// <summary>
	/// CaseInfoText points at whichever detail text the last view method chose, CaseDetailText or
	/// CaseDetailTextClip. It stays null until a view has run, which is why Update and
	/// IncreaseFontNow test it before use.
	/// </summary>
	GameObject CaseInfoText ;
	GameObject CaseInfoTextNew ;
	Text CaseInfoText2 ;
	Text CaseInfoText3;
	Text CaseInfoText4;
	
	
	/// <summary>
	/// Fields of the selected record, filled by ChangeCase. AcceptCase reads CaseGender from here,
	/// so it depends on ChangeCase having run for the same dropdown choice; the evaluation and
	/// learning views read the copies on statScript instead.
	/// </summary>
	string CaseID;
	string CaseTitle;
	string CaseIntro;
	string CaseLearningObj;
	string CaseGender;
	string CasePreEval;
	string CaseDebrief;
	
	public GameObject CaseTypeDropDown ;
	public GameObject SelectCaseDropDown ;
	
	public Text LoadingCasesPleaseWait ;
	
	public GameObject StartCaseButton;
	public GameObject CaseHelpButton;
	public GameObject EvaluationButton;
	public GameObject PatientInfoButton;
	public GameObject OAASButton;
	public GameObject LearningButton;
	public GameObject ResuscitateButton;
	public GameObject StartProcedureButton;
	public GameObject CaseLogButton;
	public GameObject AboutButton;
	
	public GameObject CaseHelpButtonNew;
	public GameObject EvaluationButtonNew;
	public GameObject PatientInfoButtonNew;
	public GameObject OAASButtonNew;
	public GameObject LearningButtonNew;
	public GameObject ResuscitateButtonNew;
	public GameObject StartProcedureButtonNew;
	public GameObject CaseLogButtonNew;
	public GameObject AboutButtonNew;
	public GameObject NewCaseButtonNew;
	
	public GameObject CaseInfoUI;
	public GameObject EKGUI;
	public GameObject IVUI;
	public GameObject OxygenUI;
	public GameObject MenuUI;
	public GameObject TimeOutUI;
	public GameObject DrugsUI;
	public GameObject ProcedureUI;
	public GameObject CPRUI;
	
	public GameObject AboutScrollDown;
	public GameObject NormalScrollDown;
	public GameObject AboutScrollDownNew;
	public GameObject NormalScrollDownNew;
	
	public GameObject OAASView;
	public GameObject OAASViewNew;
	/// <summary>
	/// Entries of statScript.CompletedSimCaseInfo split on '/'. Each entry is split again on '-',
	/// and ChangeCase reads fields 3, 4 and 5 of a matching entry as score, total time and date.
	/// </summary>
	public string[] CompletedSimCases;
	/// <summary>
	/// Category text last chosen in CaseTypeDropDown; it is the first part of the key used to match
	/// completed cases, as SelectedCategory + "-" + case title prefix.
	/// </summary>
	public string SelectedCategory;
	/// <summary>
	/// Shared by both request coroutines: callers set it to 0, each attempt adds one, a success
	/// resets it, and an attempt retries only while the count is still below 5. Two requests
	/// running at once count against the same total.
	/// </summary>
	public int RetryConectionnum = 0;
	public GameObject StopTutorialScreen;
	public GameObject StopTutorialScreen2;
	
	/// <summary>
	/// GameObject.Find returns only active objects, so GameScript, SedationCaseSelect and
	/// DrugSelect must be active when the scene starts or these lookups come back null.
	/// </summary>
	void Start ()
	{
		//Get GameObjects
		statScript = GameObject.Find("GameScript").GetComponent<StatHolderScript>();
		caseScript = GameObject.Find("SedationCaseSelect").GetComponent<SedationCaseSelect>();
		DrugSelect = GameObject.Find("DrugSelect").GetComponent<DrugSelect>();
		
	}
	
	/// <summary>
	/// Drives the narrated tutorial. While playtutorial is set, each frame compares the clip's
	/// playback time with a list of short windows and applies the UI change for any window it falls
	/// in. A window usually spans several frames, so its action repeats on each of them and must
	/// give the same result when run again; SetActive, positions and triggers do. A step fires only
	/// if some frame lands inside its window, so windows must stay wider than a frame interval.
	/// </summary>
	void LateUpdate(){
		
		if (playtutorial){
			
			AudioSource source = QuickTutorialAudio.GetComponent<AudioSource>();
			// Once the clip stops playing, or its time goes past the clip length, the two else
			// branches at the end undo every overlay and arrow, return to the patient view and
			// clear playtutorial.
			if (source.isPlaying){
				if (source.time <= source.clip.length){
					// Both layouts follow the same timeline. The new menu points
					// PatientCourseInfoArrowNew at side buttons and toolbar items; the legacy menu
					// moves its fixed-x arrow and highlights toolbar buttons through their
					// Animator triggers.
					if (statScript.NewCaseMenu){
						
						if (source.time >= 3.5f && source.time <= 3.7f){
							
							//View Patient Case Info before starting
							statScript.HideCaseInfoUI(false);
							statScript.GameUI.SetActive(true);
							statScript.GameUINew.SetActive(true);
							// ViewPatient and ViewEvaluation add to the case log and score only
							// when playtutorial is false, so these demo calls leave the log and
							// score untouched.
							ViewPatient("Patient");
							// The arrow is placed 350 units left of the button's local position at
							// the same height and depth: a button at (400, 120, 0) puts it at (50,
							// 120, 0). The offset is in local coordinates, so it lands beside the
							// button only if both share a parent space.
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(PatientInfoButtonNew.transform.localPosition.x-350,PatientInfoButtonNew.transform.localPosition.y,PatientInfoButtonNew.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
						}
						if (source.time >= 8.9f && source.time <= 9.2f){
							
							ViewCaseHelp("CaseHelp");
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(CaseHelpButtonNew.transform.localPosition.x-350,CaseHelpButtonNew.transform.localPosition.y,CaseHelpButtonNew.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
						}
						if (source.time >= 13.9f && source.time <= 14.2f){
							ViewEvaluation("Evaluation");
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(EvaluationButtonNew.transform.localPosition.x-350,EvaluationButtonNew.transform.localPosition.y,EvaluationButtonNew.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
						}
						if (source.time >= 21.2f && source.time <= 21.5f){
							ViewLearning("Learning Objective");
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(LearningButtonNew.transform.localPosition.x-350,LearningButtonNew.transform.localPosition.y,LearningButtonNew.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
						}
						if (source.time >= 28.11f && source.time <= 28.3f){
							ViewOAAS("OAAS");
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(OAASButtonNew.transform.localPosition.x-350,OAASButtonNew.transform.localPosition.y,OAASButtonNew.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
						}
						if (source.time >= 34.41f && source.time <= 34.6f){
							print("View Case Log");
							// ViewCaseLog also shows the save button when the log is not empty,
							// even during the tutorial.
							ViewCaseLog();
							print("Show Arrow");
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(CaseLogButtonNew.transform.localPosition.x-350,CaseLogButtonNew.transform.localPosition.y,CaseLogButtonNew.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
						}
						if (source.time >= 39.91f && source.time <= 40.3f){
							GetAboutInfo();
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(AboutButtonNew.transform.localPosition.x-350,AboutButtonNew.transform.localPosition.y,AboutButtonNew.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
						}
						if (source.time >= 44f && source.time <= 44.3f){
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(NewCaseButtonNew.transform.localPosition.x-350,NewCaseButtonNew.transform.localPosition.y,NewCaseButtonNew.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
						}
						if (source.time >= 50.71f && source.time <= 50.9f){
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(NewCaseButtonNew.transform.localPosition.x-350,NewCaseButtonNew.transform.localPosition.y,NewCaseButtonNew.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
						}
						
						// From here the narration moves to the in-game toolbar. GameUI is shown,
						// and each tool panel is later opened by hiding GameUI and showing the
						// panel, then closed a few seconds on by reversing both.
						if (source.time >= 52.1f && source.time <= 52.8f){
							//View Case Info Clipboard
							statScript.HideCaseInfoUI(false);
							statScript.GameUI.SetActive(true);
							statScript.GameUINew.SetActive(true);
							statScript.timescoreUI.SetActive(true);
							statScript.ShowCaseNameTextUI.SetActive(true);
						}
						if (source.time >= 54.9f && source.time <= 55.2f){
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(CaseInfoUI.transform.localPosition.x-350,CaseInfoUI.transform.localPosition.y,CaseInfoUI.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
						}
						if (source.time >= 61.2f && source.time <= 61.5f){
							
							// GameUI is hidden for a few seconds here and brought back at 64.7 s,
							// when the arrow moves to the EKG item.
							statScript.GameUI.SetActive(false);
						}
						
						if (source.time >= 64.7f && source.time <= 64.9f){
							statScript.GameUI.SetActive(true);
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(EKGUI.transform.localPosition.x-350,EKGUI.transform.localPosition.y,EKGUI.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
						}
						// Monitor step: the panel replaces the toolbar at 70 s and the toolbar
						// returns at 73 s, which also moves on to the IV item.
						if (source.time >= 70.0f && source.time <= 70.3f){
							statScript.MonitorUI.SetActive(true);
							statScript.GameUI.SetActive(false);
						}
						
						if (source.time >= 73.0f && source.time <= 73.3f){
							statScript.MonitorUI.SetActive(false);
							statScript.GameUI.SetActive(true);
							
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(IVUI.transform.localPosition.x-350,IVUI.transform.localPosition.y,IVUI.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
						}
						if (source.time >= 76.3f && source.time <= 76.5f){
							statScript.IVBagUI.SetActive(true);
							statScript.GameUI.SetActive(false);
						}
						
						if (source.time >= 78.3f && source.time <= 78.6f){
							statScript.IVBagUI.SetActive(false);
							statScript.GameUI.SetActive(true);
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(OxygenUI.transform.localPosition.x-350,OxygenUI.transform.localPosition.y,OxygenUI.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
						}
						if (source.time >= 80.6f && source.time <= 80.9f){
							statScript.OxygenUI.SetActive(true);
							statScript.GameUI.SetActive(false);
							// The arrow is hidden while the oxygen panel is open, since the
							// toolbar it points at is hidden too.
							PatientCourseInfoArrowNew.SetActive(false);
						}
						
						if (source.time >= 83.8f && source.time <= 84.0f){
							statScript.GameUI.SetActive(true);
							statScript.MenuSimUI.GetComponent<Animator>().SetTrigger("Highlighted");
							statScript.OxygenUI.SetActive(false);
							// GameInfoArrow sits 80 right of and 250 above the highlighted item,
							// keeping its own z: for MenuSimUI at (-300, -400) it lands at (-220,
							// -150).
							GameInfoArrow.transform.localPosition = new Vector3(statScript.MenuSimUI.transform.localPosition.x+80,statScript.MenuSimUI.transform.localPosition.y+250,GameInfoArrow.transform.localPosition.z);
							GameInfoArrow.SetActive(true);
						}
						if (source.time >= 85.6f && source.time <= 85.9f){
							statScript.MenuSimUI.GetComponent<Animator>().SetTrigger("Normal");
							// The Normal trigger clears the highlight before the menu opens;
							// ShowMenu(false) closes it again at 88 s.
							statScript.ShowMenu(true);
						}
						
						
						if (source.time >= 88f && source.time <= 89.3f){
							
							statScript.ShowMenu(false);
							GameInfoArrow.SetActive(false);
							
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(TimeOutUI.transform.localPosition.x-350,TimeOutUI.transform.localPosition.y,TimeOutUI.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
						}
						if (source.time >= 90.0f && source.time <= 90.3f){
							statScript.TimeOutUI.SetActive(true);
							statScript.GameUI.SetActive(false);
						}
						
						
						if (source.time >= 91.5f && source.time <= 91.8f){
							
							statScript.TimeOutUI.SetActive(false);
							statScript.GameUI.SetActive(true);
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(DrugsUI.transform.localPosition.x-350,DrugsUI.transform.localPosition.y,DrugsUI.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
						}
						if (source.time >= 93.5f && source.time <= 93.8f){
							// The drug info menu belongs to DrugSelect, so it is shown and hidden
							// through that component rather than statScript.
							statScript.GameUI.SetActive(false);
							//Drug info Menu
							DrugSelect.DrugInfoMenu.SetActive(true);
						}
						
						if (source.time >= 102.4f && source.time <= 102.7f){
							DrugSelect.DrugInfoMenu.SetActive(false);
							statScript.GameUI.SetActive(true);
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(ProcedureUI.transform.localPosition.x-350,ProcedureUI.transform.localPosition.y,ProcedureUI.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
						}
						if (source.time >= 104.43f && source.time <= 104.7f){
							//ShowStartProcedureUI
							statScript.StartProcedureUI.SetActive(true);
							statScript.GameUI.SetActive(false);
							
						}
						// Closes the procedure panel and returns to the patient view, pointing at
						// the case info item.
						if (source.time >= 106.3f && source.time <= 106.7f){
							
							statScript.StartProcedureUI.SetActive(false);
							statScript.GameUI.SetActive(true);
							ViewPatient("Patient");
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(CaseInfoUI.transform.localPosition.x-350,CaseInfoUI.transform.localPosition.y,CaseInfoUI.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
						}
						if (source.time >= 110.43f && source.time <= 110.7f){
							GameInfoArrowNew.SetActive(false);
							GameInfoArrow.SetActive(false);
						}
						
						
						if (source.time >= 122.2f && source.time <= 122.5f){
							
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(CPRUI.transform.localPosition.x-350,CPRUI.transform.localPosition.y,CPRUI.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
							
						}
						
						// Resuscitate panel: shown at 124.23 s and closed at 127.21 s, when the
						// time arrow takes over.
						if (source.time >= 124.23f && source.time <= 124.6f){
							statScript.ResuscitateUI.SetActive(true);
							statScript.GameUI.SetActive(false);
						}
						
						if (source.time >= 127.21f && source.time <= 127.6f){
							GameInfoArrow.SetActive(false);
							statScript.GameUI.SetActive(true);
							statScript.ResuscitateUI.SetActive(false);
							PatientCourseInfoArrowNew.SetActive(false);
							TimeOAASInfoArrow.SetActive(true);
							// TimeOAASInfoArrow uses fixed coordinates instead of a target's
							// position; only its z is taken from GameInfoArrow.
							TimeOAASInfoArrow.transform.localPosition = new Vector3(-204,173,GameInfoArrow.transform.localPosition.z);
						}
						
						if (source.time >= 134.71f && source.time <= 134.95f){
							TimeOAASInfoArrow.transform.localPosition = new Vector3(-120,112,GameInfoArrow.transform.localPosition.z);
							
						}
						if (source.time >= 137.61f && source.time <= 137.8f){
							TimeOAASInfoArrow.SetActive(false);
							GameInfoArrow.SetActive(false);
						}
						
						// Final recap: the side panels are shown again in quick one-second steps.
						if (source.time >= 142.01f && source.time <= 142.3f){
							
							ViewCaseHelp("CaseHelp");
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(CaseHelpButtonNew.transform.localPosition.x-350,CaseHelpButtonNew.transform.localPosition.y,CaseHelpButtonNew.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
						}
						if (source.time >= 144.01f && source.time <= 144.3f){
							ViewPatient("Patient");
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(PatientInfoButtonNew.transform.localPosition.x-350,PatientInfoButtonNew.transform.localPosition.y,PatientInfoButtonNew.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
						}
						if (source.time >= 145.01f && source.time <= 145.3f){
							ViewEvaluation("Evaluation");
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(EvaluationButtonNew.transform.localPosition.x-350,EvaluationButtonNew.transform.localPosition.y,EvaluationButtonNew.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
						}
						if (source.time >= 146.01f && source.time <= 146.3f){
							ViewLearning("Learning Objective");
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(LearningButtonNew.transform.localPosition.x-350,LearningButtonNew.transform.localPosition.y,LearningButtonNew.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
						}
						if (source.time >= 147.01f && source.time <= 147.3f){
							ViewPatient("Patient");
							PatientCourseInfoArrowNew.transform.localPosition = new Vector3(PatientInfoButtonNew.transform.localPosition.x-350,PatientInfoButtonNew.transform.localPosition.y,PatientInfoButtonNew.transform.localPosition.z);
							PatientCourseInfoArrowNew.SetActive(true);
						}
						
					}else{
						
						// The legacy panel's buttons sit in a column, so the arrow keeps its x and
						// only y changes, from 363 for patient info down to -414 for the last
						// button.
						if (source.time >= 3.5f && source.time <= 3.7f){
							//View Patient Case Info before starting
							ViewPatient("Patient");
							PatientCourseInfoArrow.transform.localPosition = new Vector3(PatientCourseInfoArrow.transform.localPosition.x,363,PatientCourseInfoArrow.transform.localPosition.z);
							PatientCourseInfoArrow.SetActive(true);
						}
						if (source.time >= 8.9f && source.time <= 9.2f){
							ViewCaseHelp("CaseHelp");
							PatientCourseInfoArrow.transform.localPosition = new Vector3(PatientCourseInfoArrow.transform.localPosition.x,320,PatientCourseInfoArrow.transform.localPosition.z);
							PatientCourseInfoArrow.SetActive(true);
						}
						if (source.time >= 13.9f && source.time <= 14.2f){
							ViewEvaluation("Evaluation");
							PatientCourseInfoArrow.transform.localPosition = new Vector3(PatientCourseInfoArrow.transform.localPosition.x,273,PatientCourseInfoArrow.transform.localPosition.z);
							PatientCourseInfoArrow.SetActive(true);
						}
						if (source.time >= 21.2f && source.time <= 21.5f){
							ViewLearning("Learning Objective");
							PatientCourseInfoArrow.transform.localPosition = new Vector3(PatientCourseInfoArrow.transform.localPosition.x,227,PatientCourseInfoArrow.transform.localPosition.z);
							PatientCourseInfoArrow.SetActive(true);
						}
						if (source.time >= 28.11f && source.time <= 28.3f){
							ViewOAAS("OAAS");
							PatientCourseInfoArrow.transform.localPosition = new Vector3(PatientCourseInfoArrow.transform.localPosition.x,-200,PatientCourseInfoArrow.transform.localPosition.z);
							PatientCourseInfoArrow.SetActive(true);
						}
						if (source.time >= 34.41f && source.time <= 34.6f){
							ViewCaseLog();
							PatientCourseInfoArrow.transform.localPosition = new Vector3(PatientCourseInfoArrow.transform.localPosition.x,-249,PatientCourseInfoArrow.transform.localPosition.z);
							PatientCourseInfoArrow.SetActive(true);
						}
						if (source.time >= 39.91f && source.time <= 40.3f){
							GetAboutInfo();
							PatientCourseInfoArrow.transform.localPosition = new Vector3(PatientCourseInfoArrow.transform.localPosition.x,-294,PatientCourseInfoArrow.transform.localPosition.z);
							PatientCourseInfoArrow.SetActive(true);
						}
						if (source.time >= 44f && source.time <= 44.3f){
							PatientCourseInfoArrow.transform.localPosition = new Vector3(PatientCourseInfoArrow.transform.localPosition.x,-339,PatientCourseInfoArrow.transform.localPosition.z);
							PatientCourseInfoArrow.SetActive(true);
						}
						if (source.time >= 50.71f && source.time <= 50.9f){
							PatientCourseInfoArrow.transform.localPosition = new Vector3(PatientCourseInfoArrow.transform.localPosition.x,-414,PatientCourseInfoArrow.transform.localPosition.z);
							PatientCourseInfoArrow.SetActive(true);
						}
						
						// Turns on every legacy toolbar button at once so later steps can
						// highlight them one at a time with the Highlighted trigger and return
						// them to Normal.
						if (source.time >= 52.1f && source.time <= 52.8f){
							//View Case Info Clipboard
							PatientCourseInfoArrow.SetActive(false);
							statScript.HideCaseInfoUI(false);
							statScript.GameUI.SetActive(true);
							statScript.timescoreUI.SetActive(true);
							GameInfoArrow.SetActive(true);
							statScript.ShowCaseNameTextUI.SetActive(true);
							statScript.ShowCaseInfoUI.SetActive(true);
							statScript.ShowDrugInfoUI.SetActive(true);
							statScript.ShowMonitorInfoUI.SetActive(true);
							statScript.ShowOxygenInfoUI.SetActive(true);
							statScript.ShowIVBagInfoUI.SetActive(true);
							statScript.ShowOAASInfoUI.SetActive(true);
							statScript.ShowTimeOutUI.SetActive(true);
							statScript.ShowResuscitateUI.SetActive(true);
							statScript.ShowStartProcedureUI.SetActive(true);
							statScript.ShowCaseInfoUI.GetComponent<Animator>().SetTrigger("Highlighted");
						}
						if (source.time >= 54.9f && source.time <= 55.2f){
						
							GameInfoArrow.transform.localPosition = new Vector3(statScript.ShowCaseInfoUI.transform.localPosition.x+80,statScript.ShowCaseInfoUI.transform.localPosition.y+250,GameInfoArrow.transform.localPosition.z);
							GameInfoArrow.SetActive(true);
						}
						if (source.time >= 61.2f && source.time <= 61.5f){
							statScript.ShowCaseInfoUI.GetComponent<Animator>().SetTrigger("Normal");
							// The case panel is closed while the narration covers the toolbar and
							// reopened at 67.7 s, when the monitor item is highlighted.
							statScript.HideCaseInfoUI(true);
						}
						if (source.time >= 67.7f && source.time <= 67.9f){
							statScript.HideCaseInfoUI(false);
							GameInfoArrow.transform.localPosition = new Vector3(statScript.ShowMonitorInfoUI.transform.localPosition.x+80,statScript.ShowMonitorInfoUI.transform.localPosition.y+250,GameInfoArrow.transform.localPosition.z);
							GameInfoArrow.SetActive(true);
							statScript.ShowMonitorInfoUI.GetComponent<Animator>().SetTrigger("Highlighted");
						}
						if (source.time >= 70.0f && source.time <= 70.3f){
							statScript.ShowMonitorInfoUI.GetComponent<Animator>().SetTrigger("Normal");
							statScript.MonitorUI.SetActive(true);
						}
						
						if (source.time >= 73.0f && source.time <= 73.3f){
							
							statScript.ShowIVBagInfoUI.GetComponent<Animator>().SetTrigger("Highlighted");
							statScript.MonitorUI.SetActive(false);
							GameInfoArrow.transform.localPosition = new Vector3(statScript.ShowIVBagInfoUI.transform.localPosition.x+80,statScript.ShowIVBagInfoUI.transform.localPosition.y+250,GameInfoArrow.transform.localPosition.z);
							GameInfoArrow.SetActive(true);
							
						}
						if (source.time >= 76.3f && source.time <= 76.5f){
							
							statScript.ShowIVBagInfoUI.GetComponent<Animator>().SetTrigger("Normal");
							statScript.IVBagUI.SetActive(true);
						}
						
						if (source.time >= 78.3f && source.time <= 78.6f){
							statScript.ShowOxygenInfoUI.GetComponent<Animator>().SetTrigger("Highlighted");
							statScript.IVBagUI.SetActive(false);
							GameInfoArrow.transform.localPosition = new Vector3(statScript.ShowOxygenInfoUI.transform.localPosition.x+80,statScript.ShowOxygenInfoUI.transform.localPosition.y+250,GameInfoArrow.transform.localPosition.z);
							GameInfoArrow.SetActive(true);
						}
						if (source.time >= 80.6f && source.time <= 80.9f){
							statScript.ShowOxygenInfoUI.GetComponent<Animator>().SetTrigger("Normal");
							statScript.OxygenUI.SetActive(true);
						}
						
						if (source.time >= 83.8f && source.time <= 84.0f){
							statScript.MenuSimUI.GetComponent<Animator>().SetTrigger("Highlighted");
							statScript.OxygenUI.SetActive(false);
							GameInfoArrow.transform.localPosition = new Vector3(statScript.MenuSimUI.transform.localPosition.x+80,statScript.MenuSimUI.transform.localPosition.y+250,GameInfoArrow.transform.localPosition.z);
							GameInfoArrow.SetActive(true);
						}
						if (source.time >= 85.6f && source.time <= 85.9f){
							statScript.MenuSimUI.GetComponent<Animator>().SetTrigger("Normal");
							statScript.ShowMenu(true);
						}
						if (source.time >= 88f && source.time <= 89.3f){
							statScript.ShowTimeOutUI.GetComponent<Animator>().SetTrigger("Highlighted");
							statScript.ShowMenu(false);
							GameInfoArrow.transform.localPosition = new Vector3(statScript.ShowTimeOutUI.transform.localPosition.x+80,statScript.ShowTimeOutUI.transform.localPosition.y+250,GameInfoArrow.transform.localPosition.z);
							GameInfoArrow.SetActive(true);
						
						}
						if (source.time >= 90.0f && source.time <= 90.3f){
							statScript.ShowTimeOutUI.GetComponent<Animator>().SetTrigger("Normal");
							statScript.TimeOutUI.SetActive(true);
						}
						if (source.time >= 91.5f && source.time <= 91.8f){
							statScript.ShowDrugInfoUI.GetComponent<Animator>().SetTrigger("Highlighted");
							statScript.TimeOutUI.SetActive(false);
							GameInfoArrow.transform.localPosition = new Vector3(statScript.ShowDrugInfoUI.transform.localPosition.x+80,statScript.ShowDrugInfoUI.transform.localPosition.y+250,GameInfoArrow.transform.localPosition.z);
							GameInfoArrow.SetActive(true);
						}
						if (source.time >= 93.5f && source.time <= 93.8f){
							statScript.ShowDrugInfoUI.GetComponent<Animator>().SetTrigger("Normal");
							DrugSelect.DrugInfoMenu.SetActive(true);
						}
						if (source.time >= 102.4f && source.time <= 102.7f){
							statScript.ShowStartProcedureUI.GetComponent<Animator>().SetTrigger("Highlighted");
							DrugSelect.DrugInfoMenu.SetActive(false);
							GameInfoArrow.transform.localPosition = new Vector3(statScript.ShowStartProcedureUI.transform.localPosition.x+80,statScript.ShowStartProcedureUI.transform.localPosition.y+250,GameInfoArrow.transform.localPosition.z);
							GameInfoArrow.SetActive(true);
						}
						if (source.time >= 104.43f && source.time <= 104.7f){
							statScript.ShowStartProcedureUI.GetComponent<Animator>().SetTrigger("Normal");
							//ShowStartProcedureUI
							statScript.StartProcedureUI.SetActive(true);
							
						}
						if (source.time >= 106.3f && source.time <= 106.7f){
							statScript.ShowCaseInfoUI.GetComponent<Animator>().SetTrigger("Highlighted");
							statScript.StartProcedureUI.SetActive(false);
							
							GameInfoArrow.transform.localPosition = new Vector3(statScript.ShowCaseInfoUI.transform.localPosition.x+80,statScript.ShowCaseInfoUI.transform.localPosition.y+250,GameInfoArrow.transform.localPosition.z);
							GameInfoArrow.SetActive(true);
						}
						if (source.time >= 110.43f && source.time <= 110.7f){
							statScript.ShowCaseInfoUI.GetComponent<Animator>().SetTrigger("Normal");
							GameInfoArrow.SetActive(false);
							// Closes the case panel after its second highlight; it is shown again
							// at 115.43 s.
							statScript.HideCaseInfoUI(true);
						}
						if (source.time >= 115.43f && source.time <= 115.7f){
							
							statScript.HideCaseInfoUI(false);
						}
						
						
						if (source.time >= 122.2f && source.time <= 122.5f){
							statScript.ShowResuscitateUI.GetComponent<Animator>().SetTrigger("Highlighted");
							GameInfoArrow.SetActive(true);
							statScript.StartProcedureUI.SetActive(false);
							GameInfoArrow.transform.localPosition = new Vector3(statScript.ShowResuscitateUI.transform.localPosition.x+80,statScript.ShowResuscitateUI.transform.localPosition.y+250,GameInfoArrow.transform.localPosition.z);
												
						}
						
						if (source.time >= 124.23f && source.time <= 124.6f){
							statScript.ShowResuscitateUI.GetComponent<Animator>().SetTrigger("Normal");
							statScript.ResuscitateUI.SetActive(true);
						}
						
						if (source.time >= 127.21f && source.time <= 127.6f){
							GameInfoArrow.SetActive(false);
							statScript.ResuscitateUI.SetActive(false);
							TimeOAASInfoArrow.SetActive(true);
							TimeOAASInfoArrow.transform.localPosition = new Vector3(-204,173,GameInfoArrow.transform.localPosition.z);
							GameInfoArrow.SetActive(true);
							GameInfoArrow.SetActive(false);
						}
						
						if (source.time >= 134.71f && source.time <= 134.95f){
							GameInfoArrow.SetActive(false);
							TimeOAASInfoArrow.transform.localPosition = new Vector3(-120,112,GameInfoArrow.transform.localPosition.z);
							GameInfoArrow.SetActive(true);
							GameInfoArrow.SetActive(false);
							
						}
						if (source.time >= 137.61f && source.time <= 137.8f){
							
							statScript.ShowCaseInfoUI.GetComponent<Animator>().SetTrigger("Highlighted");
							TimeOAASInfoArrow.SetActive(false);
							
							GameInfoArrow.SetActive(true);
							// The arrow is positioned from MenuSimUI while the highlight trigger
							// goes to ShowCaseInfoUI, so the two refer to different items in this
							// step.
							GameInfoArrow.transform.localPosition = new Vector3(statScript.MenuSimUI.transform.localPosition.x+80,statScript.MenuSimUI.transform.localPosition.y+250,GameInfoArrow.transform.localPosition.z);
							GameInfoArrow.SetActive(true);
						}
						
						if (source.time >= 142.01f && source.time <= 142.3f){
							statScript.ShowCaseInfoUI.GetComponent<Animator>().SetTrigger("Normal");
							statScript.HideCaseInfoUI(true);
							GameInfoArrow.SetActive(false);
							// The recap in this layout reuses the lowest arrow position from the
							// column.
							ViewCaseHelp("CaseHelp");
							PatientCourseInfoArrow.transform.localPosition = new Vector3(PatientCourseInfoArrow.transform.localPosition.x,-414,PatientCourseInfoArrow.transform.localPosition.z);
							PatientCourseInfoArrow.SetActive(true);
						}
						if (source.time >= 144.01f && source.time <= 144.3f){
							ViewEvaluation("Evaluation");
						}
						if (source.time >= 145.01f && source.time <= 145.3f){
							ViewEvaluation("Evaluation");
						}
						if (source.time >= 146.01f && source.time <= 146.3f){
							ViewOAAS("OAAS");
						}
					}
				}else{
					// Playback time is past the clip length: the same teardown as the stopped-clip
					// branch below.
					StopTutorialScreen.SetActive(false);
					StopTutorialScreen2.SetActive(false);
					
					//Stop tutorial
					statScript.MonitorUI.SetActive(false);
						statScript.IVBagUI.SetActive(false);
						statScript.OxygenUI.SetActive(false);
						statScript.ShowMenu(false);
						statScript.TimeOutUI.SetActive(false);
						DrugSelect.DrugInfoMenu.SetActive(false);
						statScript.StartProcedureUI.SetActive(false);
						statScript.ResuscitateUI.SetActive(false);
						
						// The case panel is hidden only in the legacy layout; with GameUINew
						// active the clipboard stays open on the patient view shown next.
						if (!statScript.GameUINew.activeSelf){
							statScript.HideCaseInfoUI(true);
						}
						
						ViewPatient("Patient");
						GameInfoArrow.SetActive(false);
						PatientCourseInfoArrow.SetActive(false);
					
						GameInfoArrowNew.SetActive(false);
						PatientCourseInfoArrowNew.SetActive(false);

						source.Stop();
						playtutorial = false;
						
					// With timer at 0, the same value that stops the view methods from logging,
					// the game UI that the tutorial switched on is hidden again.
					if (statScript.timer == 0){
	   	
    					statScript.GameUINew.SetActive(false);
						statScript.GameUI.SetActive(false);
						statScript.HideCaseInfoUI(true);
	    		}
						
				}
			}else{
				// Reached when the clip is no longer playing, for example after it played to the
				// end or was stopped by HelpTutorial: the same teardown as above.
				StopTutorialScreen.SetActive(false);
				StopTutorialScreen2.SetActive(false);
				//Stop tutorial
				statScript.MonitorUI.SetActive(false);
						statScript.IVBagUI.SetActive(false);
						statScript.OxygenUI.SetActive(false);
						statScript.ShowMenu(false);
						statScript.TimeOutUI.SetActive(false);
						DrugSelect.DrugInfoMenu.SetActive(false);
						statScript.StartProcedureUI.SetActive(false);
						statScript.ResuscitateUI.SetActive(false);
						PatientCourseInfoArrow.SetActive(false);
						PatientCourseInfoArrowNew.SetActive(false);
						GameInfoArrow.SetActive(false);
						TimeOAASInfoArrow.SetActive(false);
					
						if (!statScript.GameUINew.activeSelf){
						
							statScript.HideCaseInfoUI(true);
						}
						
						ViewPatient("Patient");
						GameInfoArrow.SetActive(false);
						GameInfoArrowNew.SetActive(false);
						source.Stop();
						playtutorial = false;
						
				StopTutorialScreen.SetActive(false);
				StopTutorialScreen2.SetActive(false);
				if (statScript.timer == 0){
   	
					statScript.GameUINew.SetActive(false);
					statScript.GameUI.SetActive(false);
					statScript.HideCaseInfoUI(true);
				}
			}
		}
			
	}
	
	/// <summary>
	/// Pinch zoom for the text panels. With exactly two touches, the change in finger distance
	/// since the last frame picks a direction. Each frame moves the size by one point, however fast
	/// the pinch; a change of zero counts as shrinking. Sizes are clamped to 18..50.
	/// </summary>
	void Update ()
	{
		
		if (Input.touchCount == 2) {
			// SelectCaseUI is tested here as an object reference, so this branch runs whenever it
			// is assigned, even with CaseInfoMenu closed; the per-text checks below then use
			// activeSelf.
			if (statScript.CaseInfoMenu.activeSelf || statScript.SelectCaseUI){
				// Store both touches.
	            Touch touchZero = Input.GetTouch(0);
	            Touch touchOne = Input.GetTouch(1);

	            // Find the position in the previous frame of each touch.
	            Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
	            Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

	            // Find the magnitude of the vector (the distance) between the touches in each frame.
	            float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
	            float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

	            // Find the difference between that and this frame to zoom.
	            float deltaMagnitudeDiff = touchDeltaMag - prevTouchDeltaMag;
				if (CaseInfoText && statScript.CaseInfoMenu.activeSelf){
					if (deltaMagnitudeDiff > 0){
						CaseInfoText.GetComponent<TMP_Text>().fontSize++;
					}else{
						CaseInfoText.GetComponent<TMP_Text>().fontSize--;
		            }
					// At 50 a spread takes the size to 51 and this puts it back to 50; at 18 a
					// pinch gives 17 and the next check restores 18.
					if (CaseInfoText.GetComponent<TMP_Text>().fontSize > 50f) {
						CaseInfoText.GetComponent<TMP_Text>().fontSize = 50f;
					}
					if (CaseInfoText.GetComponent<TMP_Text>().fontSize < 18f ) {
						CaseInfoText.GetComponent<TMP_Text>().fontSize = 18f;
					}
				}
				
				// AboutText needs both itself and the case info menu to be active; AboutTextNew
				// needs only itself, CaseInfo needs SelectCaseUI active and CaseInfoNew needs the
				// clipboard open.
				if (AboutText.activeSelf && statScript.CaseInfoMenu.activeSelf){
					if (deltaMagnitudeDiff > 0){
						AboutText.GetComponent<TMP_Text>().fontSize++;
					}else{
						AboutText.GetComponent<TMP_Text>().fontSize--;
		            }
					if (AboutText.GetComponent<TMP_Text>().fontSize > 50f) {
						AboutText.GetComponent<TMP_Text>().fontSize = 50f;
					}
					if (AboutText.GetComponent<TMP_Text>().fontSize < 18f ) {
						AboutText.GetComponent<TMP_Text>().fontSize = 18f;
					}
				}
				
				if (AboutTextNew.activeSelf){
					if (deltaMagnitudeDiff > 0){
						AboutTextNew.GetComponent<TMP_Text>().fontSize++;
					}else{
						AboutTextNew.GetComponent<TMP_Text>().fontSize--;
		            }
					if (AboutTextNew.GetComponent<TMP_Text>().fontSize > 50f) {
						AboutTextNew.GetComponent<TMP_Text>().fontSize = 50f;
					}
					if (AboutTextNew.GetComponent<TMP_Text>().fontSize < 18f ) {
						AboutTextNew.GetComponent<TMP_Text>().fontSize = 18f;
					}
				}
				if (CaseInfo && statScript.SelectCaseUI.activeSelf){
					if (deltaMagnitudeDiff > 0){
						CaseInfo.GetComponent<TMP_Text>().fontSize++;
					}else{
						CaseInfo.GetComponent<TMP_Text>().fontSize--;
		            }
					if (CaseInfo.GetComponent<TMP_Text>().fontSize > 50f) {
						CaseInfo.GetComponent<TMP_Text>().fontSize = 50f;
					}
					if (CaseInfo.GetComponent<TMP_Text>().fontSize < 18f ) {
						CaseInfo.GetComponent<TMP_Text>().fontSize = 18f;
					}
				}
				
				if (CaseInfoNew && statScript.ClipBoard.activeSelf){
					if (deltaMagnitudeDiff > 0){
						CaseInfoNew.GetComponent<TMP_Text>().fontSize++;
					}else{
						CaseInfoNew.GetComponent<TMP_Text>().fontSize--;
		            }
					if (CaseInfoNew.GetComponent<TMP_Text>().fontSize > 50f) {
						CaseInfoNew.GetComponent<TMP_Text>().fontSize = 50f;
					}
					if (CaseInfoNew.GetComponent<TMP_Text>().fontSize < 18f ) {
						CaseInfoNew.GetComponent<TMP_Text>().fontSize = 18f;
					}
				}
			}
        }
	}
	
	
	/// <summary>
	/// Button version of the pinch for the case list texts: any positive direction adds one point,
	/// zero or negative removes one, and each result is clamped to 18..50. CaseInfo and CaseInfoNew
	/// change together when both are assigned.
	/// </summary>
	public void IncreaseCaseInfoFontNow(int direction){
					if (CaseInfo){
						if (direction > 0){
							CaseInfo.GetComponent<TMP_Text>().fontSize++;
						}else{
							CaseInfo.GetComponent<TMP_Text>().fontSize--;
			            }
						if (CaseInfo.GetComponent<TMP_Text>().fontSize > 50f) {
							CaseInfo.GetComponent<TMP_Text>().fontSize = 50f;
						}
						if (CaseInfo.GetComponent<TMP_Text>().fontSize < 18f ) {
							CaseInfo.GetComponent<TMP_Text>().fontSize = 18f;
						}
					}
					if (CaseInfoNew){
						if (direction > 0){
							CaseInfoNew.GetComponent<TMP_Text>().fontSize++;
						}else{
							CaseInfoNew.GetComponent<TMP_Text>().fontSize--;
			            }
						if (CaseInfoNew.GetComponent<TMP_Text>().fontSize > 50f) {
							CaseInfoNew.GetComponent<TMP_Text>().fontSize = 50f;
						}
						if (CaseInfoNew.GetComponent<TMP_Text>().fontSize < 18f ) {
							CaseInfoNew.GetComponent<TMP_Text>().fontSize = 18f;
						}
					}
	}
	
	/// <summary>
	/// Same stepping for the case detail texts. CaseInfoText follows whichever view last ran, so
	/// the change applies to the panel now showing; the three Text fields use integer sizes with
	/// the same 18..50 bounds.
	/// </summary>
	public void IncreaseFontNow(int direction){
				if (CaseInfoText){
					if (direction > 0){
						CaseInfoText.GetComponent<TMP_Text>().fontSize++;
					}else{
						CaseInfoText.GetComponent<TMP_Text>().fontSize--;
		            }
					if (CaseInfoText.GetComponent<TMP_Text>().fontSize > 50f) {
						CaseInfoText.GetComponent<TMP_Text>().fontSize = 50f;
					}
					if (CaseInfoText.GetComponent<TMP_Text>().fontSize < 18f ) {
						CaseInfoText.GetComponent<TMP_Text>().fontSize = 18f;
					}
				}
				if (CaseInfoTextNew){
					if (direction > 0){
						CaseInfoTextNew.GetComponent<TMP_Text>().fontSize++;
					}else{
						CaseInfoTextNew.GetComponent<TMP_Text>().fontSize--;
	            }
					if (CaseInfoTextNew.GetComponent<TMP_Text>().fontSize > 50f) {
						CaseInfoTextNew.GetComponent<TMP_Text>().fontSize = 50f;
					}
					if (CaseInfoTextNew.GetComponent<TMP_Text>().fontSize < 18f ) {
						CaseInfoTextNew.GetComponent<TMP_Text>().fontSize = 18f;
					}
				}
				
				if (CaseInfoText2){
					if (direction > 0){
						CaseInfoText2.fontSize++;
					}else{
						CaseInfoText2.fontSize--;
		            }
					if (CaseInfoText2.fontSize > 50) {
						CaseInfoText2.fontSize = 50;
					}
					if (CaseInfoText2.fontSize < 18  ) {
						CaseInfoText2.fontSize = 18;
					}
				}
				if (CaseInfoText3){
					if (direction > 0){
						CaseInfoText3.fontSize++;
					}else{
						CaseInfoText3.fontSize--;
		            }
					if (CaseInfoText3.fontSize > 50) {
						CaseInfoText3.fontSize = 50;
					}
					if (CaseInfoText3.fontSize < 18 ) {
						CaseInfoText3.fontSize = 18;
					}
				}
				
				if (CaseInfoText4){
					if (direction > 0){
						CaseInfoText4.fontSize++;
					}else{
						CaseInfoText4.fontSize--;
		            }
					if (CaseInfoText4.fontSize > 50) {
						CaseInfoText4.fontSize = 50;
					}
					if (CaseInfoText4.fontSize < 18 ) {
						CaseInfoText4.fontSize = 18;
					}
				}
	}
	
	public void ChangeCaseType(string name) {
		//Do nothing
	}
	
		
	/// <summary>
	/// Starts loading the case list for the category shown in CaseTypeDropDown. CompletedSimCases
	/// is refreshed from statScript only when the info string is not empty; otherwise the previous
	/// array stays. A real category is stored on statScript and its GetCaseInfo request is handed
	/// to WaitForRequest with the retry counter at 0. Any placeholder clears the category,
	/// completion flag and messages and hides the case selectors.
	/// </summary>
	public void ChangeCaseTypeNow() {
			string CaseType;
			if (statScript.CompletedSimCaseInfo != ""){
				char[] FileSplit3 = "/".ToCharArray();
				CompletedSimCases = statScript.CompletedSimCaseInfo.Split(FileSplit3);
			}
			// The visible option text, not the index, becomes the category: it is sent to the
			// server and later removed from each returned record.
			CaseType =  CaseTypeDropDown.GetComponent<Dropdown>().options[CaseTypeDropDown.GetComponent<Dropdown>().value].text;
			LoadingCasesPleaseWait.text = "Loading Cases... Please Wait...";
			print ("Change Case Type: "+CaseType);
			StartCaseButton.SetActive(false);
	
			SelectedCategory = CaseType;
	
		if (SelectedCategory != "" && SelectedCategory != "Select Category" && SelectedCategory != "Select Case Category"){
			statScript.CaseCategory = CaseType;
			url = statScript.url;
			key = statScript.key;
			
			// The request carries the key as getKey; the logged copy below leaves the key out.
			getstring = url+"?getFunc=GetCaseInfo&getKey="+key+"&caseType="+CaseType;
			print ("Get URL: "+url+"?getFunc=GetCaseInfo&caseType="+CaseType);
			// Constructing WWW starts the download, and WaitForRequest yields on it until it
			// finishes.
			WWW www = new WWW(getstring);
		RetryConectionnum = 0;
		StartCoroutine(WaitForRequest(www,CaseType));
	
		}else{	
				statScript.CaseCategory = "";
				CaseInfo.GetComponent<TMP_Text>().text = "Please Select a Category and Case for more info.";
				StartCaseButton.SetActive(false);
			statScript.CaseCompleted = false;
			LoadingCasesPleaseWait.text = "";
			SelectedCategory = "";
			statScript.CaseCategory = "";
				SelectCaseDropDown.SetActive(false);
				statScript.SelectCaseUI.SetActive(false);
		}
	}
	
	/// <summary>
	/// Requests the About text through GetSedationInfo with name=About. The reply is shown by
	/// WaitForRequestInfo in whichever layout is active when it arrives, not when it was requested.
	/// </summary>
	public void GetAboutInfo(){
  
		string CaseType ="About";
		if (CaseType != ""){
			
			
			url = statScript.url;
			key = statScript.key;
			
			getstring = url+"?getFunc=GetSedationInfo&getKey="+key+"&name="+CaseType;
			print ("Get URL: "+url+"?getFunc=GetSedationInfo&name="+CaseType);
			WWW www = new WWW(getstring);
			
			// ResetButtonImages runs first, so only the two About buttons keep the highlight
			// colour (35,171,54) applied next; it also hides both OAAS views.
			ResetButtonImages();
			
			Transform AboutButtonImage = AboutButton.transform.Find("Image");
			AboutButtonImage.GetComponent<Image>().color = new Color32(35,171,54, 255);
			AboutButtonImage = AboutButtonNew.transform.Find("Image");
			AboutButtonImage.GetComponent<Image>().color = new Color32(35,171,54, 255);
			
			RetryConectionnum = 0;
			StartCoroutine(WaitForRequestInfo(www,CaseType));
		}
	}
	
	//Select Case to start
	public void ChangeCase(){
   
   		// The option text is the whole record: pipe-separated title, intro, learning objectives,
   		// pre-evaluation, debrief, ID and patient model name in fields 0 to 6. A placeholder
   		// choice clears all of them and hides the start button.
   		string CaseSel =  SelectCaseDropDown.GetComponent<Dropdown>().options[SelectCaseDropDown.GetComponent<Dropdown>().value].text;
		int CaseNum =  SelectCaseDropDown.GetComponent<Dropdown>().value;
		StartCaseButton.SetActive(false);
		LoadingCasesPleaseWait.text = "";
		statScript.SaveLogButton.SetActive(false);
		
		if (CaseSel != "" && CaseSel != "Select Case"){
			char[] FileSplit = "|".ToCharArray();
			CaseInfoRow = CaseSel.Split(FileSplit);
			
			CaseTitle = CaseInfoRow[0];
			CaseIntro = CaseInfoRow[1];
			CaseLearningObj = CaseInfoRow[2];
			CasePreEval = CaseInfoRow[3];
			CaseDebrief = CaseInfoRow[4];
			CaseID = CaseInfoRow[5];
			CaseGender = CaseInfoRow[6];
			print ("*********Case Title"+CaseTitle);
			
			statScript.CaseInfoSel = CaseSel;
			
			string CaseIntroNew = "";
			// A "(C)" in the title means WaitForRequest marked the case completed. The key is the
			// category, a '-', and the title's text before its first '-' with "(C) " removed: for
			// title "(C) Case 2 - Intro" the title part is "Case 2 " with its trailing space.
			if (CaseTitle.IndexOf("(C)") > -1){
				CaseIntroNew = "** Completed **\n";
				if (CompletedSimCases.Length > 0){
					
					char[] FileSplit2 = "-".ToCharArray();
					string[] tempsplit2 = CaseTitle.Split(FileSplit2);
					string CaseNameCheck = SelectedCategory+"-"+tempsplit2[0].Replace("(C) ","");
					print ("Case Name:"+CaseNameCheck);
							
					for (int i = 0; i < CompletedSimCases.Length; i++){
						if (CompletedSimCases[i].IndexOf(CaseNameCheck) > -1){
							print ("Case Match:"+CompletedSimCases[i]);
							char[] FileSplit3 = "-".ToCharArray();
							string[] NewCase = CompletedSimCases[i].Split(FileSplit3);
							// Each matching entry is split on '-' and read by position: field 5 as
							// date, 3 as score and 4 as total time. Several matching entries
							// append several blocks above the intro.
							CaseIntroNew = CaseIntroNew +"Date: "+NewCase[5]+"\n"+"Score: "+NewCase[3]+"\n"+"Total Time: "+NewCase[4]+"\n";
						}
					}
				}
				
				// CaseCompleted tells statScript that the selected case has at least one completed
				// run; the placeholder and uncompleted paths set it to false.
				statScript.CaseCompleted = true;
			}else{
				CaseIntroNew = "";
				statScript.CaseCompleted = false;
			}
			CaseInfo.GetComponent<TMP_Text>().text = CaseIntroNew+CaseIntro;
			
			print (CaseIntroNew+CaseIntro);
			StartCaseButton.SetActive(true);
			
		}else{
			
			
			CaseInfo.GetComponent<TMP_Text>().text = "Cases Loaded Successfully. \n\nPlease Select a Case for more info.";
			StartCaseButton.SetActive(false);
			
			statScript.CaseCompleted = false;
			LoadingCasesPleaseWait.text = "";
			CaseTitle = "";
			CaseIntro = "";
			CaseLearningObj = "";
			CasePreEval = "";
			CaseDebrief = "";
			CaseID = "";
			CaseGender = "";
		}
	}
	
	
	//Select Case to start
	public void AcceptCase(){
   
   		// Starts the selected case: saves the choice for simulator parts 9 and 10, hides the
   		// selection UI, swaps in the patient model named by CaseGender, re-finds the accessory
   		// objects and hides them, then flags the case as started and opens it with ViewCase. Zoom
   		// is disabled here and enabled again by CloseCaseInfo.
   		string CaseSel =  SelectCaseDropDown.GetComponent<Dropdown>().options[SelectCaseDropDown.GetComponent<Dropdown>().value].text;
		ResetButtonImages();
		statScript.disablezoom = true;
		if (CaseSel != "" && CaseSel != "Select Case"){
			char[] FileSplit = "|".ToCharArray();
			string[] tempsplit = CaseSel.Split(FileSplit);
			
			// Outside demo mode with the simulator enabled, parts 9 and 10 each keep their own
			// category and case. If a category was saved for the current part, the category
			// dropdown is cut down to the placeholder and that category.
			if (!statScript.DemoSim && statScript.enablesimulator == "1"){
				if (statScript.SelectedCaseSim == "Case9" && statScript.Part9SelectedCategory != ""){
					CaseTypeDropDown.GetComponent<Dropdown>().ClearOptions();
		                List<string> m_DropOptions = new List<string> {"Select Category", statScript.Part9SelectedCategory};
		                CaseTypeDropDown.GetComponent<Dropdown>().AddOptions(m_DropOptions);
				
				}else if (statScript.SelectedCaseSim == "Case10" && statScript.Part10SelectedCategory != ""){
					CaseTypeDropDown.GetComponent<Dropdown>().ClearOptions();
		                List<string> m_DropOptions = new List<string> {"Select Category", statScript.Part10SelectedCategory};
		                CaseTypeDropDown.GetComponent<Dropdown>().AddOptions(m_DropOptions);
				
				}
				// The saved case is the title field as shown, which may carry a "(C) " prefix;
				// WaitForRequest strips that prefix before comparing it with the other part's
				// list. Keys include courseID, so each course keeps its own choice.
				if (statScript.SelectedCaseSim == "Case9"){
					if (tempsplit[0] != ""){
						if (SelectedCategory != "" && SelectedCategory != "Select Category"){
				        	statScript.Part9SelectedCategory = SelectedCategory;
							statScript.SaveUserPref("Simulator Part9 Category"+statScript.courseID,SelectedCategory);
						}
						statScript.Part9SelectedCase = tempsplit[0];
						statScript.SaveUserPref("Simulator Part9 Case"+statScript.courseID,tempsplit[0]);
	    			}
				}else if (statScript.SelectedCaseSim == "Case10"){
						if (tempsplit[0] != ""){
							if (SelectedCategory != "" && SelectedCategory != "Select Category"){
					        	statScript.Part10SelectedCategory = SelectedCategory;
								statScript.SaveUserPref("Simulator Part10 Category"+statScript.courseID,SelectedCategory);
							}
							statScript.Part10SelectedCase = tempsplit[0];
							statScript.SaveUserPref("Simulator Part10 Case"+statScript.courseID,tempsplit[0]);
	    					}
				}
			}
		
		
		statScript.SelectCaseTypeUI.SetActive(false);
	    		
					statScript.HideCaseUI(false);
	
					// The previous selection's objects, including its spirit, are switched back on
					// before the model change; the new model's spirit is hidden again below.
					if (statScript.pom) {
							statScript.pom.SetActive(true);
					}
					if (statScript.nom) {
							statScript.nom.SetActive(true);
					}
					if (statScript.bom) {
							statScript.bom.SetActive(true);
					}
					if (statScript.noc) {
							statScript.noc.SetActive(true);
					}
					if (statScript.SelectedSpirit) {
							statScript.SelectedSpirit.SetActive(true);
					}
	
					// Every listed model is hidden first, so after the branch below only the
					// chosen model is shown.
					for (int i = 0; i < statScript.PatientList.Count; i++){
						statScript.PatientList[i].SetActive(false);
					}
					statScript.Patient1.SetActive(true);
					
					//Patient resets
					statScript.OxygenMask.SetActive(true);
					statScript.NasalMask.SetActive(true);
					statScript.BagMask.SetActive(true);
					statScript.NasalCannula.SetActive(true);
					statScript.IVHand.SetActive(true);
					statScript.PulseOX.SetActive(true);
					statScript.ECGPads.SetActive(true);
					statScript.BloodCuff.SetActive(true);
					
					// Patient1 ends up inactive but recorded as the default; only the final
					// branch, for an unknown name, switches it back on.
					statScript.Patient1.SetActive(false);
					//Patient resets
					statScript.SelectedPatient = statScript.Patient1;
					
					
	    			// Each known name activates its model and makes it SelectedPatient; its child
	    			// named Spirit becomes SelectedSpirit and starts hidden. Names are compared
	    			// exactly, so any other value, including an empty one, loads Patient1.
	    			if (CaseGender == "Male1"){
	    				statScript.Male1.SetActive(true);
						statScript.SelectedPatient = statScript.Male1;
	    				if (statScript.Male1.transform.Find("Spirit").gameObject){
							statScript.SelectedSpirit = statScript.Male1.transform.Find("Spirit").gameObject;
							statScript.SelectedSpirit.SetActive(false);
						}
		    		}else if (CaseGender == "Male2"){
	    				statScript.Male2.SetActive(true);
						statScript.SelectedPatient = statScript.Male2;
	    				if (statScript.Male2.transform.Find("Spirit").gameObject){
							statScript.SelectedSpirit = statScript.Male2.transform.Find("Spirit").gameObject;
							statScript.SelectedSpirit.SetActive(false);
						}
		    		}else if (CaseGender == "Male3"){
	    				statScript.Male3.SetActive(true);
						statScript.SelectedPatient = statScript.Male3;
	    				if (statScript.Male3.transform.Find("Spirit").gameObject){
							statScript.SelectedSpirit = statScript.Male3.transform.Find("Spirit").gameObject;
							statScript.SelectedSpirit.SetActive(false);
						}
		    		}else if (CaseGender == "Male4"){
	    				statScript.Male4.SetActive(true);
						statScript.SelectedPatient = statScript.Male4;
	    				if (statScript.Male4.transform.Find("Spirit").gameObject){
							statScript.SelectedSpirit = statScript.Male4.transform.Find("Spirit").gameObject;
							statScript.SelectedSpirit.SetActive(false);
						}
		    		}else if (CaseGender == "Male5"){
	    				statScript.Male5.SetActive(true);
						statScript.SelectedPatient = statScript.Male5;
	    				if (statScript.Male5.transform.Find("Spirit").gameObject){
							statScript.SelectedSpirit = statScript.Male5.transform.Find("Spirit").gameObject;
							statScript.SelectedSpirit.SetActive(false);
						}
		    		}else if (CaseGender == "Female1"){
	    				statScript.Female1.SetActive(true);
						statScript.SelectedPatient = statScript.Female1;
	    				if (statScript.Female1.transform.Find("Spirit").gameObject){
							statScript.SelectedSpirit = statScript.Female1.transform.Find("Spirit").gameObject;
							statScript.SelectedSpirit.SetActive(false);
						}
		    		}else if (CaseGender == "Female2"){
	    				statScript.Female2.SetActive(true);
						statScript.SelectedPatient = statScript.Female2;
	    				if (statScript.Female2.transform.Find("Spirit").gameObject){
							statScript.SelectedSpirit = statScript.Female2.transform.Find("Spirit").gameObject;
							statScript.SelectedSpirit.SetActive(false);
						}
		    		}else if (CaseGender == "Female3"){
	    				statScript.Female3.SetActive(true);
						statScript.SelectedPatient = statScript.Female3;
	    				if (statScript.Female3.transform.Find("Spirit").gameObject){
							statScript.SelectedSpirit = statScript.Female3.transform.Find("Spirit").gameObject;
							statScript.SelectedSpirit.SetActive(false);
						}
		    		}else if (CaseGender == "Female4"){
	    				statScript.Female4.SetActive(true);
						statScript.SelectedPatient = statScript.Female4;
	    				if (statScript.Female4.transform.Find("Spirit").gameObject){
							statScript.SelectedSpirit = statScript.Female4.transform.Find("Spirit").gameObject;
							statScript.SelectedSpirit.SetActive(false);
						}
		    		}else if (CaseGender == "Female5"){
	    				statScript.Female5.SetActive(true);
						statScript.SelectedPatient = statScript.Female5;
	    				if (statScript.Female5.transform.Find("Spirit").gameObject){
							statScript.SelectedSpirit = statScript.Female5.transform.Find("Spirit").gameObject;
							statScript.SelectedSpirit.SetActive(false);
						}
					}else if (CaseGender == "Female6"){
	    				statScript.Female6.SetActive(true);
						statScript.SelectedPatient = statScript.Female6;
	    				if (statScript.Female6.transform.Find("Spirit").gameObject){
							statScript.SelectedSpirit = statScript.Female6.transform.Find("Spirit").gameObject;
							statScript.SelectedSpirit.SetActive(false);
						}
					}else if (CaseGender == "Boy1"){
	    				statScript.Boy1.SetActive(true);
						statScript.SelectedPatient = statScript.Boy1;
	    				if (statScript.Boy1.transform.Find("Spirit").gameObject){
							statScript.SelectedSpirit = statScript.Boy1.transform.Find("Spirit").gameObject;
							statScript.SelectedSpirit.SetActive(false);
						}
					}else if (CaseGender == "Girl1"){
	    				statScript.Girl1.SetActive(true);
						statScript.SelectedPatient = statScript.Girl1;
	    				if (statScript.Girl1.transform.Find("Spirit").gameObject){
							statScript.SelectedSpirit = statScript.Girl1.transform.Find("Spirit").gameObject;
							statScript.SelectedSpirit.SetActive(false);
						}
						
					}else{
						//Load default patient male
						statScript.Patient1.SetActive(true);
						statScript.SelectedPatient = statScript.Patient1;
					}
					
					// These lookups run after the model switch, and GameObject.Find returns only
					// active objects, so the references pick up the accessories now present in the
					// scene before all of them are hidden.
					statScript.OxygenMask = GameObject.Find("OxygenMask");	
					statScript.NasalMask = GameObject.Find("NasalMask");	
					statScript.BagMask = GameObject.Find("BagMask");	
					statScript.NasalCannula = GameObject.Find("NasalCannula");	
					statScript.PulseOX = GameObject.Find("PulseOX");	
					statScript.ECGPads = GameObject.Find("ECGPads");	
					statScript.BloodCuff = GameObject.Find("BloodPresureCuff");	
					statScript.IVHand = GameObject.Find("IVHand");	
					
	    			statScript.UpdateEyeOpen();
					statScript.OxygenMask.SetActive(false);
					statScript.NasalMask.SetActive(false);
					statScript.BagMask.SetActive(false);
					statScript.NasalCannula.SetActive(false);
					statScript.IVHand.SetActive(false);
					statScript.BloodCuff.SetActive(false);
					statScript.PulseOX.SetActive(false);
					statScript.ECGPads.SetActive(false);
					
					
	    			statScript.CaseStartedNow = true;
					print ("Accept Case");
					ViewCase();
		}
	}
	
	/// <summary>
	/// GameUI is switched on only while LoadCaseInfo runs and off again right after, with the case
	/// info panel hidden first.
	/// </summary>
	public void ViewCase(){
    	
    	statScript.GameUI.SetActive(true);
		statScript.HideCaseInfoUI(true);
		statScript.LoadCaseInfo();
		statScript.GameUI.SetActive(false);    	
    }
	
	/// <summary>
	/// Ends the briefing and starts play: zoom comes back, the case panel and time/score display
	/// are shown, starttime is set, the start button reads Continue, and the legacy toolbar buttons
	/// appear unless the new layout is active. Only "Dental and Oral Surgery" gets the nitrous
	/// group and a "Nasal Mask" label; every other category shows "Nasal Cannula".
	/// PredictDrugDeltas then runs, and state 1 triggers the INITIAL transition.
	/// </summary>
	public void CloseCaseInfo(string name) {
		statScript.disablezoom = false;
		string CaseSel = CaseInfoText.GetComponent<TMP_Text>().text;
		
    	statScript.HideCaseInfoUI(false);
		
		
		statScript.timescoreUI.SetActive(true);
		
		
		statScript.starttime = true;
		
		statScript.StartButtonText.text = "Continue";
		
		//If new menu closed, show other menus
		if (!statScript.GameUINew.activeSelf){
			statScript.ShowCaseNameTextUI.SetActive(true);
			statScript.ShowCaseInfoUI.SetActive(true);
			statScript.ShowDrugInfoUI.SetActive(true);
			statScript.ShowMonitorInfoUI.SetActive(true);
			statScript.ShowOxygenInfoUI.SetActive(true);
			statScript.ShowIVBagInfoUI.SetActive(true);
			statScript.ShowOAASInfoUI.SetActive(true);
			statScript.ShowTimeOutUI.SetActive(true);
			statScript.ShowResuscitateUI.SetActive(true);
			statScript.ShowStartProcedureUI.SetActive(true);
			
		}
		
		if (statScript.CaseCategory == "Dental and Oral Surgery"){
			//Dental Surgery Case handle Nasal Mask
			statScript.NitrousGroup.SetActive(true);
			statScript.NasalText.text = "Nasal Mask";
		}else{
			statScript.NitrousGroup.SetActive(false);
			statScript.NasalText.text = "Nasal Cannula";
		}
		
		DrugSelect.PredictDrugDeltas();
		
		if (statScript.CurrentState == 1){
			
			statScript.StartTransition("INITIAL");
			
		}
		
	}
	
	public void ResetCase() {
		
	}
	
	
	/// <summary>
	/// Restores each side button's own colour and hides both OAAS views. Every view method calls
	/// this and then paints its own button with (35,171,54), so one button shows as selected. Only
	/// the legacy buttons and AboutButtonNew are recoloured here.
	/// </summary>
	public void ResetButtonImages() {
		
		OAASView.SetActive(false);
		OAASViewNew.SetActive(false);
		Transform CaseHelpButtonImage = CaseHelpButton.transform.Find("Image");
		CaseHelpButtonImage.GetComponent<Image>().color = new Color32(12,134,157, 255);
		Transform EvaluationButtonImage = EvaluationButton.transform.Find("Image");
		EvaluationButtonImage.GetComponent<Image>().color = new Color32(41,123,200, 255);
		Transform PatientInfoButtonImage = PatientInfoButton.transform.Find("Image");
		PatientInfoButtonImage.GetComponent<Image>().color = new Color32(9,128,107, 255);
		Transform OAASButtonImage = OAASButton.transform.Find("Image");
		OAASButtonImage.GetComponent<Image>().color = new Color32(7,186,200, 255);
		Transform LearningButtonImage = LearningButton.transform.Find("Image");
		LearningButtonImage.GetComponent<Image>().color = new Color32(0,117,227, 255);
		Transform ResuscitateButtonImage = ResuscitateButton.transform.Find("Image");
		ResuscitateButtonImage.GetComponent<Image>().color = new Color32(11,78,157, 255);
		Transform StartProcedureButtonImage = StartProcedureButton.transform.Find("Image");
		StartProcedureButtonImage.GetComponent<Image>().color = new Color32(11,78,157, 255);
		Transform CaseLogButtonImage = CaseLogButton.transform.Find("Image");
		CaseLogButtonImage.GetComponent<Image>().color = new Color32(8,152,149, 255);
		Transform AboutButtonImage = AboutButton.transform.Find("Image");
		AboutButtonImage.GetComponent<Image>().color = new Color32(11,78,157, 255);
		AboutButtonImage = AboutButtonNew.transform.Find("Image");
		AboutButtonImage.GetComponent<Image>().color = new Color32(11,78,157, 255);
		
	}
	
	/// <summary>
	/// Shows guidance for the current state: WhatNextMsg and OperatorMsg are both indexed by
	/// statScript.CurrentState, with a line between them on whether the procedure has started.
	/// </summary>
	public void ViewCaseHelp(string name){			
		
		GameObject Scroll1 = GameObject.Find("ScrollCaseView");
	
					CaseDetailInfo = GameObject.Find("CaseDetailText");	
		// The new layout opens the iPad and clipboard before looking up ScrollViewClip and
		// CaseDetailTextClip; GameObject.Find skips inactive objects, so those lookups follow the
		// SetActive calls. The legacy branch uses ScrollCaseView and CaseDetailText.
		if (statScript.GameUINew.activeSelf){
			OpenCloseiPad(true);
			ChartTitle.text = "Case Help";
			statScript.ClipBoard.SetActive(true);
			AboutScrollDownNew.SetActive(false);
			statScript.SaveLogButtonNew.SetActive(false);
			NormalScrollDownNew.SetActive(true);
			OAASViewNew.SetActive(false);
				Scroll1 = GameObject.Find("ScrollViewClip");
					CaseDetailInfo = GameObject.Find("CaseDetailTextClip");	
					usestartcaseinfoY = startcaseinfoClipY;
		}else{
					Scroll1 = GameObject.Find("ScrollCaseView");
					CaseDetailInfo = GameObject.Find("CaseDetailText");	
					AboutScrollDown.SetActive(false);
					statScript.SaveLogButton.SetActive(false);
					NormalScrollDown.SetActive(true);
					OAASView.SetActive(false);
					usestartcaseinfoY = startcaseinfoY;
		}
		
		ResetButtonImages();
		Transform CaseHelpButtonImage = CaseHelpButton.transform.Find("Image");
		CaseHelpButtonImage.GetComponent<Image>().color = new Color32(35,171,54, 255);
		// Scrolling to the top and then writing the stored start y into the content position puts
		// new text at its first line, wherever the previous text had been scrolled to.
		Scroll1.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
		
		Vector2 anchoredPosition = new Vector2(Scroll1.GetComponent<ScrollRect>().content.localPosition.x, usestartcaseinfoY);
		Scroll1.GetComponent<ScrollRect>().content.localPosition = anchoredPosition;
		
		// From here CaseInfoText names the chosen text object, which the font controls and the
		// About error messages later write to.
		CaseInfoText = CaseDetailInfo;
		CaseInfoText.GetComponent<TMP_Text>().text = statScript.WhatNextMsg[statScript.CurrentState];
		if (!statScript.ProcedureStarted){
			CaseInfoText.GetComponent<TMP_Text>().text = CaseInfoText.GetComponent<TMP_Text>().text +"\n\nThe procedure has not started yet.";
		}else{
			CaseInfoText.GetComponent<TMP_Text>().text = CaseInfoText.GetComponent<TMP_Text>().text +"\n\nThe procedure has started.";
		}
		CaseInfoText.GetComponent<TMP_Text>().text = CaseInfoText.GetComponent<TMP_Text>().text +"\n\n"+statScript.OperatorMsg[statScript.CurrentState];
				
	}
	
	/// <summary>
	/// Shows statScript.CasePreEval. With the case clock running and no tutorial, each view adds a
	/// review entry to the log, and the first one also logs and awards a bonus.
	/// </summary>
	public void ViewEvaluation(string name){			
		GameObject Scroll1 = GameObject.Find("ScrollCaseView");
		CaseDetailInfo = GameObject.Find("CaseDetailText");
		if (statScript.GameUINew.activeSelf){
			OpenCloseiPad(true);
			ChartTitle.text = "Evaluation";
			statScript.ClipBoard.SetActive(true);
			AboutScrollDownNew.SetActive(false);
			statScript.SaveLogButtonNew.SetActive(false);
			OAASViewNew.SetActive(false);
			NormalScrollDownNew.SetActive(true);
					Scroll1 = GameObject.Find("ScrollViewClip");
					CaseDetailInfo = GameObject.Find("CaseDetailTextClip");
					usestartcaseinfoY = startcaseinfoClipY;
		}else{
					AboutScrollDown.SetActive(false);
					statScript.SaveLogButton.SetActive(false);
					
					NormalScrollDown.SetActive(true);
					OAASView.SetActive(false);
					Scroll1 = GameObject.Find("ScrollCaseView");
					CaseDetailInfo = GameObject.Find("CaseDetailText");
					usestartcaseinfoY = startcaseinfoY;
		}
		
		ResetButtonImages();
		Transform EvaluationButtonImage = EvaluationButton.transform.Find("Image");
		EvaluationButtonImage.GetComponent<Image>().color = new Color32(35,171,54, 255);
		Scroll1.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
		
		Vector2 anchoredPosition = new Vector2(Scroll1.GetComponent<ScrollRect>().content.localPosition.x, usestartcaseinfoY);
		Scroll1.GetComponent<ScrollRect>().content.localPosition = anchoredPosition;
		
		CaseInfoText = CaseDetailInfo;
		
		CaseInfoText.GetComponent<TMP_Text>().text = statScript.CasePreEval;
		
		//Score bonus for reviewing case evaluation
		if (statScript.timer > 0 && !playtutorial){
			statScript.CaseLog = statScript.CaseLog+"\n"+statScript.CaseTime.text+" Reviewed the pre-procedure evaluation.\n";
			statScript.CaseLog = statScript.CaseLog+"Current State:"+statScript.CurrentState.ToString()+" : "+statScript.StateName[statScript.CurrentState]+"\n";
			statScript.CaseLog = statScript.CaseLog+"Current "+statScript.OAASText.text+"\n";
												
			// evaluationscore limits the bonus to once while the flag stays set. The score is kept
			// as text in CaseScore, so it is parsed, raised and written back: "250" becomes "350".
			if (!statScript.evaluationscore){
				statScript.CaseLog = statScript.CaseLog+"\n"+statScript.CaseTime.text+" You reviewed the pre-procedure evaluation appropriately at this time. (+100 points)\n";
				statScript.CaseLog = statScript.CaseLog+"Current State:"+statScript.CurrentState.ToString()+" : "+statScript.StateName[statScript.CurrentState]+"\n";
				statScript.CaseLog = statScript.CaseLog+"Current "+statScript.OAASText.text+"\n";
				statScript.evaluationscore = true;
				int	casescoreint = int.Parse(statScript.CaseScore.text);
				statScript.CaseScore.text = (casescoreint+100).ToString();
			}	
			
		}
	}
	
	/// <summary>
	/// Builds a patient assessment for the current state: LOSmsg and SkinMsg for CurrentState,
	/// fixed airway, breathing and circulation lines, then ECG, oxygen, time-out and procedure
	/// status read from scene toggles, ending with OperatorMsg.
	/// </summary>
	public void ViewPatient(string name){			
		GameObject Scroll1 = GameObject.Find("ScrollCaseView");
		CaseDetailInfo = GameObject.Find("CaseDetailText");	
		if (statScript.GameUINew.activeSelf){
			OpenCloseiPad(true);
			ChartTitle.text = "Patient Info";
			statScript.ClipBoard.SetActive(true);
			AboutScrollDownNew.SetActive(false);
			statScript.SaveLogButtonNew.SetActive(false);
			statScript.ClipBoard.SetActive(true);
			NormalScrollDownNew.SetActive(true);
			OAASView.SetActive(false);
					Scroll1 = GameObject.Find("ScrollViewClip");
					CaseDetailInfo = GameObject.Find("CaseDetailTextClip");
					usestartcaseinfoY = startcaseinfoClipY;
		}else{
					AboutScrollDown.SetActive(false);
					statScript.SaveLogButton.SetActive(false);
					NormalScrollDown.SetActive(true);
					OAASView.SetActive(false);
					Scroll1 = GameObject.Find("ScrollCaseView");
					CaseDetailInfo = GameObject.Find("CaseDetailText");	
					usestartcaseinfoY = startcaseinfoY;
		}
		ResetButtonImages();
		Transform PatientInfoButtonImage = PatientInfoButton.transform.Find("Image");
		PatientInfoButtonImage.GetComponent<Image>().color = new Color32(35,171,54, 255);
		
		Scroll1.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
		
		Vector2 anchoredPosition = new Vector2(Scroll1.GetComponent<ScrollRect>().content.localPosition.x, usestartcaseinfoY);
		Scroll1.GetComponent<ScrollRect>().content.localPosition = anchoredPosition;
				
		CaseInfoText = CaseDetailInfo;
		CaseInfoText.GetComponent<TMP_Text>().text = statScript.LOSmsg[statScript.CurrentState];
		CaseInfoText.GetComponent<TMP_Text>().text = CaseInfoText.GetComponent<TMP_Text>().text +"\n\nThe Airway is clear.";
		CaseInfoText.GetComponent<TMP_Text>().text = CaseInfoText.GetComponent<TMP_Text>().text +"\n\nThe Breath sounds are clear.";
		CaseInfoText.GetComponent<TMP_Text>().text = CaseInfoText.GetComponent<TMP_Text>().text +"\n\nThe Circulation (pulse) is strong.";
		
		CaseInfoText.GetComponent<TMP_Text>().text = CaseInfoText.GetComponent<TMP_Text>().text +"\n\n"+statScript.SkinMsg[statScript.CurrentState];
		
		if (statScript.ECGCheckbox.GetComponent<Toggle>().isOn){
			CaseInfoText.GetComponent<TMP_Text>().text = CaseInfoText.GetComponent<TMP_Text>().text +"\n\nThe ECG leads are in place.";
		}else{
			CaseInfoText.GetComponent<TMP_Text>().text = CaseInfoText.GetComponent<TMP_Text>().text +"\n\nThe ECG monitor has not been started for this case.";
		}
		// Oxygen counts as given only if one of the three delivery checkboxes is on and
		// userOxygenFlow is above 0. A ticked nasal box with flow 0 reports it as not started, and
		// so does flow with no box ticked.
		if (statScript.OxygenNasalCheckBox.GetComponent<Toggle>().isOn || statScript.OxygenMaskCheckBox.GetComponent<Toggle>().isOn || statScript.OxygenBagMaskCheckBox.GetComponent<Toggle>().isOn){
			if (statScript.userOxygenFlow > 0){
				CaseInfoText.GetComponent<TMP_Text>().text = CaseInfoText.GetComponent<TMP_Text>().text +"\n\nSupplemental oxygen administered, O2 Flow: "+statScript.userOxygenFlow.ToString()+"LPM\n";
				
			}else{
				CaseInfoText.GetComponent<TMP_Text>().text = CaseInfoText.GetComponent<TMP_Text>().text +"\n\nSupplemental oxygen has not been started for this case.";
			}
		}else{
			CaseInfoText.GetComponent<TMP_Text>().text = CaseInfoText.GetComponent<TMP_Text>().text +"\n\nSupplemental oxygen has not been started for this case.";
		}
		// Time-out is reported as completed only when all four boxes are ticked; three of four
		// reads as not completed.
		if (statScript.TimeOutBox1.GetComponent<Toggle>().isOn && statScript.TimeOutBox2.GetComponent<Toggle>().isOn && statScript.TimeOutBox3.GetComponent<Toggle>().isOn && statScript.TimeOutBox4.GetComponent<Toggle>().isOn){
			CaseInfoText.GetComponent<TMP_Text>().text = CaseInfoText.GetComponent<TMP_Text>().text +"\n\nTimeout has been completed.";
			
		}else{
			CaseInfoText.GetComponent<TMP_Text>().text = CaseInfoText.GetComponent<TMP_Text>().text +"\n\nTimeout has not been completed for this case.";
		}
		if (!statScript.ProcedureStarted){
			CaseInfoText.GetComponent<TMP_Text>().text = CaseInfoText.GetComponent<TMP_Text>().text +"\n\nThe procedure has not started yet.";
		}else{
			CaseInfoText.GetComponent<TMP_Text>().text = CaseInfoText.GetComponent<TMP_Text>().text +"\n\nThe procedure has started.";
		}
		
		CaseInfoText.GetComponent<TMP_Text>().text = CaseInfoText.GetComponent<TMP_Text>().text +"\n\n"+statScript.OperatorMsg[statScript.CurrentState];
			
		// Once the clock is running, every assessment outside the tutorial adds a full copy of the
		// displayed text to the case log between separator lines. Repeated views make the log longer.
		if (statScript.timer > 0 && !playtutorial){
			
			statScript.CaseLog = statScript.CaseLog+"\n"+statScript.CaseTime.text+" Assessed patient.\n";
			statScript.CaseLog = statScript.CaseLog+"Current State:"+statScript.CurrentState.ToString()+" : "+statScript.StateName[statScript.CurrentState]+"\n";
			statScript.CaseLog = statScript.CaseLog+"Current "+statScript.OAASText.text+"\n";
			statScript.CaseLog = statScript.CaseLog+"\n\n***********************************************";
			statScript.CaseLog = statScript.CaseLog+"\n\n"+CaseInfoText.GetComponent<TMP_Text>().text;
			statScript.CaseLog = statScript.CaseLog+"\n\n***********************************************";
			
		}
		
		
	}
	
	/// <summary>
	/// Shows statScript.CaseLearningObj, with the same layout choice and scroll reset as the other
	/// views.
	/// </summary>
	public void ViewLearning(string name){		
		GameObject Scroll1 = GameObject.Find("ScrollCaseView");
		CaseDetailInfo = GameObject.Find("CaseDetailText");	
		if (statScript.GameUINew.activeSelf){
			OpenCloseiPad(true);
			ChartTitle.text = "Learning Objectives";
			statScript.ClipBoard.SetActive(true);
			AboutScrollDownNew.SetActive(false);
			statScript.SaveLogButtonNew.SetActive(false);
			NormalScrollDownNew.SetActive(true);
			OAASViewNew.SetActive(false);
					Scroll1 = GameObject.Find("ScrollViewClip");
					CaseDetailInfo = GameObject.Find("CaseDetailTextClip");
					usestartcaseinfoY = startcaseinfoClipY;
		}else{
					AboutScrollDown.SetActive(false);
					statScript.SaveLogButton.SetActive(false);
					
					NormalScrollDown.SetActive(true);
					OAASView.SetActive(false);
					Scroll1 = GameObject.Find("ScrollCaseView");
					CaseDetailInfo = GameObject.Find("CaseDetailText");	
					usestartcaseinfoY = startcaseinfoY;
		}
		
		ResetButtonImages();
		Transform LearningButtonImage = LearningButton.transform.Find("Image");
		LearningButtonImage.GetComponent<Image>().color = new Color32(35,171,54, 255);
		Scroll1.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
		
		Vector2 anchoredPosition = new Vector2(Scroll1.GetComponent<ScrollRect>().content.localPosition.x, usestartcaseinfoY);
		Scroll1.GetComponent<ScrollRect>().content.localPosition = anchoredPosition;
		
		CaseInfoText = CaseDetailInfo;
		CaseInfoText.GetComponent<TMP_Text>().text = statScript.CaseLearningObj;
							
	}
	
	/// <summary>
	/// Writes no text: it swaps the normal scroll panel for the OAAS view of the active layout.
	/// ResetButtonImages runs first because it hides both OAAS views and would otherwise undo the
	/// one shown here.
	/// </summary>
	public void ViewOAAS(string name){			
		GameObject Scroll1 = GameObject.Find("ScrollCaseView");
		ResetButtonImages();
		if (statScript.GameUINew.activeSelf){
			OpenCloseiPad(true);
			ChartTitle.text = "OAAS Info";
			statScript.ClipBoard.SetActive(true);
			AboutScrollDownNew.SetActive(false);
			statScript.SaveLogButtonNew.SetActive(false);
			NormalScrollDownNew.SetActive(false);
			OAASViewNew.SetActive(true);
					Scroll1 = GameObject.Find("ScrollViewClip");
		}else{
					AboutScrollDown.SetActive(false);
					statScript.SaveLogButton.SetActive(false);
					NormalScrollDown.SetActive(false);
					OAASView.SetActive(true);
					Scroll1 = GameObject.Find("ScrollCaseView");
		}
		
		Transform OAASButtonImage = OAASButton.transform.Find("Image");
		OAASButtonImage.GetComponent<Image>().color = new Color32(35,171,54, 255);
		
	}
	
	/// <summary>
	/// Shows statScript.CaseLog. The save button of the active layout appears only when the log is
	/// not empty, and only the legacy branch highlights the log button.
	/// </summary>
	public void ViewCaseLog(){			
		GameObject Scroll1 = GameObject.Find("ScrollCaseView");
			CaseDetailInfo = GameObject.Find("CaseDetailText");	
		ResetButtonImages();
		if (statScript.GameUINew.activeSelf){
			OpenCloseiPad(true);
			ChartTitle.text = "Case Log";
			statScript.ClipBoard.SetActive(true);
			AboutScrollDownNew.SetActive(false);
			
			NormalScrollDownNew.SetActive(true);
			OAASViewNew.SetActive(false);
			Scroll1 = GameObject.Find("ScrollViewClip");
					CaseDetailInfo = GameObject.Find("CaseDetailTextClip");
					usestartcaseinfoY = startcaseinfoClipY;
					if (statScript.CaseLog != ""){
						statScript.SaveLogButtonNew.SetActive(true);
					}else{
						statScript.SaveLogButtonNew.SetActive(false);
					}
		}else{
					AboutScrollDown.SetActive(false);
					NormalScrollDown.SetActive(true);
					OAASView.SetActive(false);
					Scroll1 = GameObject.Find("ScrollCaseView");
					CaseDetailInfo = GameObject.Find("CaseDetailText");	
					usestartcaseinfoY = startcaseinfoY;
					
					Transform CaseLogButtonImage = CaseLogButton.transform.Find("Image");
					CaseLogButtonImage.GetComponent<Image>().color = new Color32(35,171,54, 255);
					if (statScript.CaseLog != ""){
						statScript.SaveLogButton.SetActive(true);
					}else{
						statScript.SaveLogButton.SetActive(false);
					}
		}
		Scroll1.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
		
		Vector2 anchoredPosition = new Vector2(Scroll1.GetComponent<ScrollRect>().content.localPosition.x, usestartcaseinfoY);
		Scroll1.GetComponent<ScrollRect>().content.localPosition = anchoredPosition;
		
		
		CaseInfoText = CaseDetailInfo;
		CaseInfoText.GetComponent<TMP_Text>().text = statScript.CaseLog;
	}
	
	/// <summary>
	/// Waits for an About request and shows it in the layout active when the reply arrives, after a
	/// "Loading Info..." placeholder. A non-empty reply replaces the placeholder; an empty reply or
	/// an error waits 2.5 seconds and starts a fresh coroutine on the same URL, until the shared
	/// counter reaches 5. Each attempt ends by resetting the About scroll view of that layout to
	/// its start position.
	/// </summary>
	IEnumerator WaitForRequestInfo(WWW www, string casetype) {
		// With the caller setting the counter to 0, attempts see 1, 2, 3, 4 and 5; the first four
		// retry on failure and the fifth gives up, so at most five requests go out.
		RetryConectionnum = RetryConectionnum +1;
		yield return www;
		GameObject AboutLibraryContent  = GameObject.Find("ScrollViewAbout");
		if (statScript.GameUINew.activeSelf){
			OpenCloseiPad(true);
			ChartTitle.text = "About";
			AboutScrollDownNew.SetActive(true);
			statScript.SaveLogButtonNew.SetActive(false);
			
			NormalScrollDownNew.SetActive(false);
			AboutTextNew.GetComponent<TMP_Text>().text = "Loading Info...";
			OAASViewNew.SetActive(false);
					usestartaboutcaseinfoY = startaboutcaseinfoClipY;
					AboutLibraryContent  = GameObject.Find("ScrollViewAboutClip");
		}else{
					AboutScrollDown.SetActive(true);
					statScript.SaveLogButton.SetActive(false);
					NormalScrollDown.SetActive(false);
					OAASView.SetActive(false);
					AboutText.GetComponent<TMP_Text>().text = "Loading Info...";
					usestartaboutcaseinfoY = startaboutcaseinfoY;
					AboutLibraryContent  = GameObject.Find("ScrollViewAbout");
		}
		if (www.error == null) {
			if (www.text != ""){
				RetryConectionnum = 0;
				
				string AboutInfo = www.text;
				
				if (statScript.GameUINew.activeSelf){
					AboutTextNew.GetComponent<TMP_Text>().text = AboutInfo;
				}else{
					AboutText.GetComponent<TMP_Text>().text = AboutInfo;
				}
		}else{
				if (RetryConectionnum < 5){
					
					if (statScript.GameUINew.activeSelf){
						AboutTextNew.GetComponent<TMP_Text>().text = "No Info Found. Retry in 3 seconds...";
					}else{
						CaseInfoText.GetComponent<TMP_Text>().text = "No Info Found. Retry in 3 seconds...";
					}
					yield return new WaitForSeconds(2.5f);
					// The retry runs as a new coroutine; this one then carries on to the scroll
					// reset at the end.
					StartCoroutine(WaitForRequestInfo(new WWW(www.url), casetype));
				}else{
					
					// After the last attempt the counter goes back to 0 and the case dropdown is
					// hidden along with the message.
					RetryConectionnum = 0;
					SelectCaseDropDown.SetActive(false);
					LoadingCasesPleaseWait.text = "";
					if (statScript.GameUINew.activeSelf){
						AboutTextNew.GetComponent<TMP_Text>().text = "No info Found..\n Please check Internet Connection...";
					}else{
						CaseInfoText.GetComponent<TMP_Text>().text = "No info Found..\n Please check Internet Connection...";
					}
				}
		}
		}else{
		
				if (RetryConectionnum < 5){
					
					if (statScript.GameUINew.activeSelf){
						AboutTextNew.GetComponent<TMP_Text>().text = "Error Connecting to the server. Retry in 3 seconds...";
					}else{
						CaseInfoText.GetComponent<TMP_Text>().text = "Error Connecting to the server. Retry in 3 seconds...";
					}
					yield return new WaitForSeconds(2.5f);
					StartCoroutine(WaitForRequestInfo(new WWW(www.url), casetype));
				}else{
					
					RetryConectionnum = 0;
					SelectCaseDropDown.SetActive(false);
					print("WWW Error: "+www.error);
					if (statScript.GameUINew.activeSelf){
						AboutTextNew.GetComponent<TMP_Text>().text = "There was an issue connecting to the database server online. Please verify your internet connection, or try back later. We may be doing maintenance...";
					}else{
						CaseInfoText.GetComponent<TMP_Text>().text = "There was an issue connecting to the database server online. Please verify your internet connection, or try back later. We may be doing maintenance...";
					}
				}
		}
		
		
		
		AboutLibraryContent.GetComponent<ScrollRect>().verticalNormalizedPosition = 1f;
		
		
		Vector2 anchoredPosition = new Vector2(AboutLibraryContent.GetComponent<ScrollRect>().content.localPosition.x, usestartaboutcaseinfoY);
		AboutLibraryContent.GetComponent<ScrollRect>().content.localPosition = anchoredPosition;
	}
	
	
	/// <summary>
	/// Turns a case list reply into dropdown options. The reply is split on '{' into records; each
	/// has the category name and doubled "Case" words removed, is checked against completed cases,
	/// may be dropped for simulator parts 9 and 10 or demo mode, and is added as one option holding
	/// the whole pipe-separated record. Completed options then get a "(C) " prefix. Empty replies
	/// and errors retry as in WaitForRequestInfo; placeholder categories clear the list.
	/// </summary>
	IEnumerator WaitForRequest(WWW www, string casetype) {
		RetryConectionnum = RetryConectionnum +1;
		yield return www;
		if (casetype != "" && casetype != "Select Category" && casetype != "Select Case Category" && casetype != "Select Case"){
			if (www.error == null) {
				if (www.text != ""){
					RetryConectionnum = 0;
					
					char[] FileSplit = "{".ToCharArray();
					string CasesInfo = www.text;
					CaseInfoRow = CasesInfo.Split(FileSplit);
					// i counts records from 1, because option 0 is "Select Case". CompCaseIndex is
					// the option index the record gets; a dropped record's mark is taken back.
					int i = 1;
					SelectCaseDropDown.GetComponent<Dropdown>().ClearOptions();
					List<string> m_DropOptions = new List<string> {"Select Case"};
					
						
					//Mark completed Cases
					List<int> CompletedCaseIndexes = new List<int>();
					int CompCaseIndex = 1;
					// In demo mode only one record is kept: the number between the first and
					// second '-' in DemoCatCase, counted from 1 over all split records, dropped
					// ones included. "X-3" gives 3; with no '-' after the first character, record
					// 1 is used.
					int DemoCaseNum = 1;
					if (statScript.DemoCatCase != ""){
						string explodeChar = "-";
						char[] FileSplit1 = explodeChar.ToCharArray();
				
						if (statScript.DemoCatCase.IndexOf(explodeChar) > 0){
							string[] Splitter = statScript.DemoCatCase.Split(FileSplit1);
						
							if (Splitter.Length > 0 && Splitter[1] != ""){
								DemoCaseNum = int.Parse(Splitter[1]);
				}
						
		}
	}
					foreach (string record in CaseInfoRow)
        {
			// Replace acts on every occurrence in the record, not just the prefix. With category
			// "Adult", "Adult Case Case 4 - Title|..." becomes "Case Case 4 - Title|..." and then
			// "Case 4 - Title|...".
			string dbrow1 = record.Replace(casetype+" ","");
			dbrow1 = dbrow1.Replace("Case Case","Case");
			dbrow1 = dbrow1.Replace("Lab Case","Case");
			char[] FileSplit1 = "|".ToCharArray();
			string[] tempsplit = dbrow1.Split(FileSplit1);
		
			//Mark completed cases
			if (CompletedSimCases.Length > 0){
					
					char[] FileSplit2 = "-".ToCharArray();
					string[] tempsplit2 = tempsplit[0].Split(FileSplit2);
					// Same key as in ChangeCase, but with no "(C) " to strip, since fresh records
					// carry no prefix yet.
					string CaseNameCheck = SelectedCategory+"-"+tempsplit2[0];
					print ("Case Name:"+CaseNameCheck);
							
					for (int i1 = 0; i1 < CompletedSimCases.Length; i1++){
						if (CompletedSimCases[i1].IndexOf(CaseNameCheck) > -1){
							print ("Case Match:"+CompletedSimCases[i1]);
							
							CompletedCaseIndexes.Add(CompCaseIndex);
						}
					}
				}
			
			
			// For simulator parts 9 and 10, the case already saved for the other part is blanked
			// here, so the two parts never list the same case.
			if (!statScript.DemoSim && statScript.enablesimulator == "1"){
				if (statScript.SelectedCaseSim == "Case9"){
					if (statScript.Part10SelectedCase.Replace("(C) ","") == tempsplit[0]){
							dbrow1 = "";
					}
				}else if (statScript.SelectedCaseSim == "Case10"){
						if (statScript.Part9SelectedCase.Replace("(C) ","") == tempsplit[0]){
							dbrow1 = "";
						}
				}
			}
		
			// Outside demo mode every non-empty record is added; in demo mode only the record
			// whose position equals DemoCaseNum.
			if (!statScript.DemoSim && dbrow1 != ""){
				  m_DropOptions.Add(dbrow1);
			}else if (statScript.DemoSim && i == DemoCaseNum && dbrow1 != ""){
				 m_DropOptions.Add(dbrow1);
			}
		
			
           // Example: the list holds only "Select Case" (count 1) and CompCaseIndex is 1. A
           // completed record that is kept adds mark 1 and raises the count to 2, so nothing is
           // removed; had it been dropped, the count would stay 1 and mark 1 would be removed.
           // CompCaseIndex then becomes the index the next record would take.
           CompletedCaseIndexes.RemoveAll(index => index == m_DropOptions.Count);
           i++;
           CompCaseIndex = m_DropOptions.Count;
        }
				
        LoadingCasesPleaseWait.text = "";
		if (m_DropOptions.Count > 0){
        		SelectCaseDropDown.GetComponent<Dropdown>().AddOptions(m_DropOptions);
					SelectCaseDropDown.SetActive(true);
			CaseInfo.GetComponent<TMP_Text>().text = "Cases Loaded Successfully. \n\nPlease Select a Case for more info.";
				//Dim Marked Completed Cases
				if (CompletedCaseIndexes.Count > 0){
					// Option 0 is the placeholder, so marks start at 1. An option marked by
					// several completed entries still gets the prefix only once.
					for (int i1 = 0; i1 < m_DropOptions.Count; i1++){
						
						bool ChangeTextCase = false;
						for (int t = 0; t < CompletedCaseIndexes.Count; t++){
							if (CompletedCaseIndexes[t] == i1){
								ChangeTextCase = true;
							}
						}
						if (ChangeTextCase){
							SelectCaseDropDown.GetComponent<Dropdown>().options[i1].text = "(C) "+SelectCaseDropDown.GetComponent<Dropdown>().options[i1].text;
						}
					}
				}
			}else{
				CaseInfo.GetComponent<TMP_Text>().text = "No Cases Found..";
				
				//Cases not found
			}
					
		
		}else{
				// An empty reply counts as a failed attempt and retries with the same limit as a
				// connection error.
				if (RetryConectionnum < 5){
					CaseInfo.GetComponent<TMP_Text>().text = "No Cases Found. Retry in 3 seconds...";
					yield return new WaitForSeconds(2.5f);
					StartCoroutine(WaitForRequest(new WWW(www.url), casetype));
				}else{
					
					RetryConectionnum = 0;
					LoadingCasesPleaseWait.text = "";
					SelectCaseDropDown.SetActive(false);
					CaseInfo.GetComponent<TMP_Text>().text = "No Cases Found.. Check Internet Connection...\n Try again later...";
				}
		}
		}else{
		
				if (RetryConectionnum < 5){
					CaseInfo.GetComponent<TMP_Text>().text = "Error Connecting to the server. Retry in 3 seconds...";
					yield return new WaitForSeconds(2.5f);
					StartCoroutine(WaitForRequest(new WWW(www.url), casetype));
				}else{
					
					RetryConectionnum = 0;
					LoadingCasesPleaseWait.text = "";
					SelectCaseDropDown.SetActive(false);
					print("WWW Error: "+www.error);
					CaseInfo.GetComponent<TMP_Text>().text = "There was an issue connecting to the database server online. Please verify your internet connection, or try back later. We may be doing maintenance...";
				}
		}
		}else{
			// Placeholder categories, including "Select Case", clear the options and hide the
			// dropdown without touching the retry counter.
			SelectCaseDropDown.GetComponent<Dropdown>().ClearOptions();
				
			SelectCaseDropDown.SetActive(false);
			LoadingCasesPleaseWait.text = "";
			CaseInfo.GetComponent<TMP_Text>().text = "Select Case Category to see list of Cases..";
			
		}
	}
	
	//Touching Object
	void OnMouseDown () {
		
		// Unity calls this when the host object's collider is clicked, so the name checks select
		// the behaviour of whichever object carries this component: the two conference doors ask
		// statScript for case info and the whiteboard reopens the case view. Both are ignored
		// while DisableControls is set.
		print ("Game Object Name:"+gameObject.name);
		if (gameObject.name == "OR_Conference_Door1" || gameObject.name == "OR_Conference_Door2" ){
			if (!statScript.DisableControls){
						print ("Get Case Info");
						statScript.GetCaseInfo();
				}
		}
		
		if (gameObject.name == "WhiteBoard") {
			
			if (!statScript.DisableControls){
				    	ViewCase();
		    }
    	}   
	}
	
	/// <summary>
	/// Toggles the tutorial. While the clip plays, it does the same teardown as the end of
	/// LateUpdate and also hides the new-layout time arrow; otherwise it starts the clip, sets
	/// playtutorial so LateUpdate begins stepping, and shows the stop screen matching NewCaseMenu.
	/// </summary>
	public void HelpTutorial(){
		if (QuickTutorialAudio.GetComponent<AudioSource>().isPlaying) {
			playtutorial = false;
			QuickTutorialAudio.GetComponent<AudioSource>().Stop();
			StopTutorialScreen.SetActive(false);
			StopTutorialScreen2.SetActive(false);
			
			statScript.MonitorUI.SetActive(false);
					statScript.IVBagUI.SetActive(false);
					statScript.OxygenUI.SetActive(false);
					statScript.ShowMenu(false);
					
					statScript.TimeOutUI.SetActive(false);
					DrugSelect.DrugInfoMenu.SetActive(false);
					statScript.StartProcedureUI.SetActive(false);
					statScript.ResuscitateUI.SetActive(false);
					PatientCourseInfoArrow.SetActive(false);
					GameInfoArrow.SetActive(false);
					TimeOAASInfoArrow.SetActive(false);
				
					PatientCourseInfoArrowNew.SetActive(false);
					GameInfoArrowNew.SetActive(false);
					TimeOAASInfoArrowNew.SetActive(false);
				
					if (!statScript.GameUINew.activeSelf){
						statScript.HideCaseInfoUI(true);
					}
				
					ViewPatient("Patient");
					GameInfoArrow.SetActive(false);
				playtutorial = false;
				StopTutorialScreen.SetActive(false);
				StopTutorialScreen2.SetActive(false);
				if (statScript.timer == 0){
					statScript.GameUINew.SetActive(false);
					statScript.GameUI.SetActive(false);
					statScript.HideCaseInfoUI(true);
				}
		}else{
			if (PatientCourseInfoArrow.activeSelf){
				PatientCourseInfoArrow.SetActive(false);
			}
			QuickTutorialAudio.GetComponent<AudioSource>().Play();
			playtutorial = true;
			if (statScript.NewCaseMenu){
				StopTutorialScreen2.SetActive(true);
			}else{
				StopTutorialScreen.SetActive(true);
			}
		}
	}
	
	/// <summary>
	/// Shows or hides the iPad frame of the new layout; each view method passes true when GameUINew
	/// is active.
	/// </summary>
	public void OpenCloseiPad(bool opennow){
			iPad.SetActive(opennow);
		
	}
	
}
