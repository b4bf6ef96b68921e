/*
 * Holds the shared state of a sedation case simulator scene and exchanges account, error-report
 * and case-state data with a web service. The account and error coroutines post Base64-encoded
 * form fields. They strip p and strong tags from each reply, split it on '|', and retry failed
 * attempts 2.5 s apart on the shared RetryConectionnum counter. LoadCaseInfo fetches a case's
 * states into the parallel per-state string arrays. StartTransition then moves CurrentState to a
 * named state and loads that state's waveform tables from Resources. Update runs the case and drug
 * clocks, ticks DrugSelect's prediction once a second and steps the monitor's sample point, while
 * KeepError collects logged errors for ReportError.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Media;
using System.Xml.Serialization;
using Microsoft.Win32;

using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using UnityEngine.Networking;
using UnityEngine.EventSystems;
using UnityEngine.Video;
using TMPro;
using Image = UnityEngine.UI.Image;
using Resources = UnityEngine.Resources;


public partial class StatHolderScript : MonoBehaviour {  
  
  /// <summary>
  /// Posts the delete form and, when the first reply field is exactly "Success", clears the account
  /// and quits through QuitGame(true). A reply that is not "Success" ends the coroutine with no
  /// message or retry; only a transport error leads to another attempt.
  /// </summary>
  IEnumerator WaitDeleteUserAccountNow(){
    // Counts attempts on the counter shared by all request coroutines; DeleteUserAccount starts
    // this without zeroing it, so the limit applies to whatever value it holds.
    RetryConectionnum++;
    // All three values must be non-empty; otherwise no request is made and the coroutine simply
    // ends.
    if(DeletePassword.GetComponent<TMP_InputField>().text != "" && DeleteEmailAddress.GetComponent<TMP_InputField>().text != "" && userID != ""){
      print("Deleting User Account");
      // Every value, the URL key included, goes out as Base64 of its UTF-8 bytes through
      // Base64Encode.
      string postpass =  Base64Encode(DeletePassword.GetComponent<TMP_InputField>().text);
      string postemail =  Base64Encode(DeleteEmailAddress.GetComponent<TMP_InputField>().text);
      string posturlkey =  Base64Encode(urlkey);
      string postuserid =  Base64Encode(userID);
      
      WWWForm form = new WWWForm();
      form.AddField("username", postemail);
      form.AddField("password", postpass);
      form.AddField("uid", postuserid);
      
      // The test-server toggle picks testloginurl or loginurl, and the matching "test" field of
      // "1" or "0" is added just below; AccountRequest does the same in one step.
      if(TestServer.GetComponent<Toggle>().isOn){
        getstring = testloginurl + "?getFunc=deleteUserAccount&getKey=" + posturlkey;
      }else{
        getstring = loginurl + "?getFunc=deleteUserAccount&getKey=" + posturlkey;
      }
      if(TestServer.GetComponent<Toggle>().isOn){form.AddField("test", "1");}
      else{form.AddField("test", "0");}
      
      using (UnityWebRequest www = UnityWebRequest.Post(getstring, form))
      {
        // With chunked transfer off the form body is sent in one piece with its length instead of
        // in chunks.
        www.chunkedTransfer = false;
        yield return www.SendWebRequest();
        
        if (www.error == null)
        {
          RetryConectionnum = 0;
          if(www.downloadHandler.text != ""){
            // The reply may be wrapped in p and strong tags; they are removed before the '|'
            // split, so "<p>Success|x</p>" gives ["Success","x"].
            string[] results = www.downloadHandler.text.Trim().Replace("<p>","").Replace("</p>","").Replace("<strong>","").Replace("</strong>","").Split('|');
            
            if(results.Length > 0 && results[0] == "Success"){
              print("Delete Successful");
              QuitGame(true);
            }
          }
        }else{
          // Retries after 2.5 s by starting a fresh coroutine. Counting from 0, attempts 1 to 4
          // can retry; the fifth failure finds the count at 5, resets it and only logs the error.
          if(RetryConectionnum < 5){
            yield return new WaitForSeconds(2.5f);
            StartCoroutine(WaitDeleteUserAccountNow());
          }else{
            RetryConectionnum = 0;
            print("WWW Error: " + www.error);
          }
        }
      }
    }
  }
  
  
  /// <summary>
  /// errormsg is filled by KeepError; with nothing collected the text area says so and no request
  /// is made.
  /// </summary>
  public void ReportError(){
    if(errormsg != ""){
      StartCoroutine(WaitReportErrorNow());
    }else{
      TextArea.GetComponent<TMP_InputField>().text = "No Error Found.";
    }
  }
  /// <summary>
  /// Sends the collected errors with the login email and user id. Unlike the account requests it
  /// always targets loginurl and adds no "test" field. A transport error, an empty body or a reply
  /// not starting with "Success" all retry on the shared counter; after the fifth attempt a
  /// connection message is shown instead.
  /// </summary>
  IEnumerator WaitReportErrorNow(){
    RetryConectionnum++;
    if(userID != "" && errormsg != "" && EmailAddress.GetComponent<TMP_InputField>().text != ""){
      print("Send Error Message");
      string postemail =  Base64Encode(EmailAddress.GetComponent<TMP_InputField>().text);
      string posturlkey =  Base64Encode(urlkey);
      string postuserid =  Base64Encode(userID);
      string posterror = Base64Encode(errormsg);
      
      WWWForm form = new WWWForm();
      form.AddField("username", postemail);
      form.AddField("error", posterror);
      form.AddField("uid", postuserid);
      getstring = loginurl + "?getFunc=sendError&getKey=" + posturlkey;
      using (UnityWebRequest www = UnityWebRequest.Post(getstring, form))
      {
        www.chunkedTransfer = false;
        yield return www.SendWebRequest();
        
        if (www.error == null)
        {
          RetryConectionnum = 0;
          if(www.downloadHandler.text != ""){
            string[] results = www.downloadHandler.text.Trim().Replace("<p>","").Replace("</p>","").Replace("<strong>","").Replace("</strong>","").Split('|');
            
            if(results.Length > 0 && results[0] == "Success"){
              // The confirmation replaces the text area and the report button stays hidden until
              // KeepError catches another error.
              TextArea.GetComponent<TMP_InputField>().text = "Error Has Been Sent. You Can close out, refresh, log back in, and try again. We will run test and respond back to you. If no response after a day, please contact us.";
              ErrorButton.SetActive(false);
            }else{
              if(RetryConectionnum < 5){
                yield return new WaitForSeconds(2.5f);
                StartCoroutine(WaitReportErrorNow());
              }else{
                RetryConectionnum = 0;
                print("WWW Error: " + www.error);
                TextArea.GetComponent<TMP_InputField>().text = "Unable to connect to the internet or server. Please refresh and verify you have internet access, or try back later.";
              }
            }
          }else{
            if(RetryConectionnum < 5){
              yield return new WaitForSeconds(2.5f);
              StartCoroutine(WaitReportErrorNow());
            }else{
              RetryConectionnum = 0;
              print("WWW Error: " + www.error);
              TextArea.GetComponent<TMP_InputField>().text = "Unable to connect to the internet or server. Please refresh and verify you have internet access, or try back later.";
            }
          }
        }else{
          if(RetryConectionnum < 5){
            yield return new WaitForSeconds(2.5f);
            StartCoroutine(WaitReportErrorNow());
          }else{
            RetryConectionnum = 0;
            print("WWW Error: " + www.error);
            TextArea.GetComponent<TMP_InputField>().text = "Unable to connect to the internet or server. Please refresh and verify you have internet access, or try back later.";
          }
        }
      }
    }
  }
  
  
  /// <summary>
  /// Leaves the quiz view for the main player and camera, then opens the profile panel, which
  /// through ShowPanel also hides GameUI and turns zoom off.
  /// </summary>
  public void VerifyProfileNow(){
    QuizUI.SetActive(false);
    QuizCamera.SetActive(false);
    MainPlayer.SetActive(true);
    MainCamera.SetActive(true);
    ShowProfile(true);
  }
  
  
  
  
  
  /// <summary>
  /// Members count up from none=0, so ventPco2 is 23 and bDrug 24, while iDrug is set to 54
  /// explicitly. InitializeSimCondStr uses the names of values 0 to simNumNonDrugConds as the first
  /// condition labels, so inserting a member before ventPco2 shifts that list.
  /// </summary>
  public enum CondIndex {none=0, time, airwayChinLift, airwayOral, airwayNasal, airwaySuction, o2souceNoO2, o2sourceNasal, o2sourceFaceMask, o2sourceBVM, drugMIC, drugNitrous, drugTotalSed, totalFluidAdmin,
    positionTrend, positionRevTrend, positionLevel, procedureDoing, resusDoingCPR, resusDefib, resusSync , ventCont, ventO2sat, ventPco2, bDrug, iDrug = 54};
  
  
  public string options = "--format best[protocol=m3u8]";
  
  public int[] SID = new int[40];
  
  // variables used by controller and task generator
  public string[] StateName = new string[55]; // abbreviated state name
  /// <summary>
  /// Like every per-state table in this group, slot 0 is left empty and slots 1 to 54 hold states 1
  /// to 54 as filled by WaitForCaseStates; CurrentState indexes them directly.
  /// </summary>
  public string[] RecordMsg = new string[55];
  public string[] WhatNextMsg = new string[55];
  
  public string[] SkipAheadHours = new string[55]; // hours duration to skip to next state
  public string[] SkipAheadMsg = new string[55]; // string to match with World.text2.text
  
  public string[] Rhythm = new string[55];          // rhythm name
  public string[] BaseHR = new string[55];          // baseline heart rate to start this state (uses state transition time)
  public string[] SpRate = new string[55];          // spontaneous respiratory rate with posture effects
  public string[] STsegII = new string[55];         // in tenths mV: negative = ST depression
  public string[] STsegV5 = new string[55];

  public string[] BaseABPs = new string[55];        // systolic baseline arterial blood pressure
  public string[] BaseABPm = new string[55];        // mean baseline arterial blood pressure
  public string[] BaseABPd = new string[55];        // diastolic baseline arterial blood pressure

  public string[] SpontRr = new string[55];         // spontaneous breath rate
  public string[] SpontTv = new string[55];         // spontaneous breath tidal volume
  
  public string[] ContRr = new string[55];          // controlled breath rate
  public string[] ContTv = new string[55];          // controlled breath tidal volume
  public string[] ContPIP = new string[55];         // controlled breath peak inspiratory pressure
  public string[] ContPlateau = new string[55];     // controlled breath plateau pressure
  
  public string[] FiO2 = new string[55];            // maximum percentage of O2 in inspired gas
  public string[] SpO2 = new string[55];            // maximum percentage of Hgb O2 saturation
  public string[] SpSignal = new string[55];        // maximum pulse ox signal quality
  
  public string[] BreathSoundIndex = new string[55]; // breath sounds
  public string[] ObstructedFlag = new string[55];
  public string[] ProcedureDoneFlag = new string[55];
  /// <summary>
  /// A value of "1" makes UpdateEyeOpen close the patient's eyes; anything else, null included,
  /// opens them.
  /// </summary>
  public string[] SedatedFlag = new string[55];
  public string[] SputumAmount = new string[55];
  public string[] SkinMsg = new string[55];         // skin exam findings to display
  public string[] LOSmsg = new string[55];          // sensorium exam findings to display
  public string[] MonitorMsg = new string[55];      // monitor statement to display
  public string[] OperatorMsg = new string[55];     // operator statement for this state
  
  public string[] DoAssessScore = new string[55];
  public string[] DoCprScore = new string[55];
  public string[] DidCallHelpScore = new string[55];
  public string[] DidPreEvalScore = new string[55];
  public string[] FinalState = new string[55];
  /// <summary>
  /// Comma-separated list that StartTransition splits into BadDrugRow for the current state.
  /// </summary>
  public string[] StateBadDrugs = new string[55];
  
  
  public Vector3 OriginalCameraPos = new Vector3(0.0f, 0.0f, 0.0f);
  public Vector3 startCameraPos = new Vector3(0.0f, 0.0f, 0.0f);
  public string moveCameraType = "";
  
  public List<GameObject> PatientList = new List<GameObject>();
  public string CertificateLinkTest = "&action=get";
  public string CertificateLink = "&action=get";
  
  [Range(0.1f, 10f)]
  public float thickness = 1f;
  public Color redcolor = Color.red;
  public Color greencolor = Color.green;
  public Color yellowcolor = Color.yellow;
  public bool traceInitialLine = true;
  
  public float yMax = 100f;
  public float xRange = 10f;
  
  /// <summary>
  /// Used as the last CondIndex value taken by name, so 23 gives 24 labels, 0 to 23 inclusive.
  /// </summary>
  public int simNumNonDrugConds=23; // gap between non-drug conds and the drug conditions 
  /// <summary>
  /// Caps simCondStr: after the 24 condition labels, at most 29 drug names follow.
  /// </summary>
  public int simNumConditions=53;      // update simNumConditions if you add conditions to StatHolderScript!
  public List<string> simCondStr = new List<string>();
  public int[] zapHt={29,29,28,28,27,27,26,26,25,24,23,22,21,20,19,18,17,16,15,14,13,12,12,11,11,10,10,10,
    9,9,9,8,8,8,7,7,7,6,6,6,5,5,5,5,4,4,4,4,4,3,3,3,3,3,3,2,2,2,2,2,2,2,1,1,1,1,1,1,1,1,1,0,0,0,0};
  
  public int[] cprHt = {0,10,20,30,40,46,47,48,49,50,50,50,50,50,50,50,50,50,50,50,49,48,44,40,36,32,28,20,15,10,5,0,
    -4,-8,-12,-16,-20,-24,-27,-30,-33,-34,-35,-35,-35,-35,-35,-35,-35,-30,-27,-24,-21,-18,-15,-12,-9,-6,-4,-2,0,0};
  

  
  /// <summary>
  /// Both references are looked up by object name in Start; the methods below that use them need
  /// Start to have run.
  /// </summary>
  SedationCaseSelect caseScript;
  DrugSelect DrugSelect;
  
  // Service settings, given by the scene.
  public string url = "";
  public string key = "";
  public string loginurl = "";
  public string testloginurl = "";
  public string urlkey = "";
  /// <summary>
  /// Last request URL, overwritten by every request builder.
  /// </summary>
  string getstring = "";
  /// <summary>
  /// Shared attempt counter for all request coroutines: each attempt adds one, a usable reply sets
  /// it to 0, and a failure retries while it is below 5. Two requests in flight at once both count
  /// on it.
  /// </summary>
  public int RetryConectionnum = 0;
  
  // Account
  public string userID = "";
  public string apptype = "";
  public string proinfo = "";
  public string courseID = "";
  public string enablesimulator = "";
  public string SelectedCaseSim = "";
  public string CompletedSimCaseInfo = "";
  public string Part9SelectedCategory = "";
  public string Part9SelectedCase = "";
  public string Part10SelectedCategory = "";
  public string Part10SelectedCase = "";
  public string DemoCatCase = "";
  /// <summary>
  /// Grows with each logged error or exception and its stack trace; ReportError sends the whole
  /// text.
  /// </summary>
  public string errormsg = "";
  /// <summary>
  /// Set to true by WaitForRegisterRequest once its answer is in; VerifyApproved and
  /// EnrollmentApproved carry the verify reply's flags.
  /// </summary>
  public bool VerifyEmail;
  public bool VerifyApproved;
  public bool EnrollmentApproved;
  public List<string> validproducts = new List<string>();
  /// <summary>
  /// The purchase gate: only a paid account (apptype "Pro", from the login or a purchase) leaves demo mode.
  /// </summary>
  public bool DemoSim { get { return apptype != "Pro"; } }
  
  // Case
  public string CaseCategory = "";
  public string CaseInfoSel = "";
  public string CaseLearningObj = "";
  public string CasePreEval = "";
  public string CaseID = "";
  public string CaseLog = "";
  public string DrugID = "";
  public bool CaseCompleted;
  public bool CaseStartedNow;
  /// <summary>
  /// Index into the per-state arrays; 1 is the first state, and StartTransition only ever sets
  /// values of 1 or more.
  /// </summary>
  public int CurrentState = 1;
  /// <summary>
  /// Split from StateBadDrugs[CurrentState]; an empty or missing list gives one empty string, not
  /// an empty array.
  /// </summary>
  public string[] BadDrugRow = new string[0];
  public bool BadDrugGiven;
  /// <summary>
  /// Gates the case clock, the once-a-second drug prediction and the drug clock in Update.
  /// </summary>
  public bool starttime;
  public float timer;
  public float drugtimer;
  public bool playdrugaudio;
  public bool GiveDrugNow;
  public bool ProcedureStarted;
  public bool evaluationscore;
  public bool drugscore;
  /// <summary>
  /// Seconds since the last DrugSelect.PredictDrugDeltas call; LoadCaseInfo zeroes it with the
  /// other clocks.
  /// </summary>
  float predicttimer;
  /// <summary>
  /// Monitor time while an ECG is connected; it is not reset here, and only its position modulo the
  /// tag table matters.
  /// </summary>
  float ecgtimer;
  
  // Controls and layout
  public bool NewCaseMenu = true;
  public bool DisableControls;
  /// <summary>
  /// Set by UIButtonClick while a UI control is pressed or dragged.
  /// </summary>
  public bool DisableScrollControls;
  public bool MobileOn;
  /// <summary>
  /// ShowPanel sets this to the shown state of whichever panel it last opened or closed.
  /// </summary>
  public bool disablezoom;
  public float zoomOutMax = 74;
  public Vector3 defaultUiCamerpos;
  public float screenWidth;
  /// <summary>
  /// Chosen once in Start: height greater than width gives "Portrait", a square or wider screen
  /// "Landscape".
  /// </summary>
  public string orientacionSystem = "";
  
  // Patient and monitor values
  public float userOxygenFlow;
  public float ivamount;
  public float bolusamount;
  public float userIvFluidBolusAmount;
  public bool userDoingCprFlag;
  public bool userSyncFlag;
  public bool ECGConnected;
  /// <summary>
  /// DoCPR sets this to 1 or 0, and Shock sets simHemoZapCount to 1.
  /// </summary>
  public int simHemoCprCount;
  public int simHemoZapCount;
  /// <summary>
  /// Current sample index into the rhythm tables, 0 to EcgTag.Count-1, computed in Update.
  /// </summary>
  public int simHemoCurrentPoint;
  public float caseLeanBodyMass = 70;
  public float prpEtCO2 = 1;
  public float prpNitrous;
  public float pddDeltaHR;
  public float pddDeltaBP;
  public float pddMIC;
  public float pddTsed;
  public float pddHR;
  public float pddABPs;
  public float pddABPm;
  public float pddABPd;
  public float pddSpRate;
  public float pddTfluids;
  /// <summary>
  /// Waveform tables as text, replaced per key by StartTransition from the current state's rhythm
  /// file; a key missing from the file keeps its previous values.
  /// </summary>
  public List<string> EcgIIHt = new List<string>();
  public List<string> EcgV5Ht = new List<string>();
  public List<string> SpHt = new List<string>();
  public List<string> Co2Ht = new List<string>();
  public List<string> CvpHt = new List<string>();
  /// <summary>
  /// Its count is the cycle length that simHemoCurrentPoint wraps at.
  /// </summary>
  public List<string> EcgTag = new List<string>();
  public List<string> RespPointCount = new List<string>();
  
  // Scene objects
  public GameObject GameUI;
  public GameObject GameUINew;
  public GameObject CaseInfoMenu;
  public GameObject SelectCaseUI;
  public GameObject SelectCaseTypeUI;
  public GameObject DrugInfoMenu;
  public GameObject MonitorUI;
  public GameObject OxygenUI;
  public GameObject IVBagUI;
  public GameObject TimeOutUI;
  public GameObject StartProcedureUI;
  public GameObject ResuscitateUI;
  public GameObject MenuUI;
  public GameObject MenuSimUI;
  public GameObject LoginUI;
  public GameObject ProfileUI;
  public GameObject TVUI;
  public GameObject QuizUI;
  public GameObject QuizCamera;
  public GameObject ClipBoard;
  public GameObject timescoreUI;
  public GameObject ShowCaseNameTextUI;
  public GameObject ShowCaseInfoUI;
  public GameObject ShowDrugInfoUI;
  public GameObject ShowMonitorInfoUI;
  public GameObject ShowOxygenInfoUI;
  public GameObject ShowIVBagInfoUI;
  public GameObject ShowOAASInfoUI;
  public GameObject ShowTimeOutUI;
  public GameObject ShowResuscitateUI;
  public GameObject ShowStartProcedureUI;
  public GameObject SaveLogButton;
  public GameObject SaveLogButtonNew;
  public GameObject AcceptCaseButton;
  public GameObject DrugTimeBox;
  public GameObject NitrousGroup;
  public GameObject ECGCheckbox;
  public GameObject SPO2Checkbox;
  public GameObject ETCO2Checkbox;
  public GameObject SyncCheckbox;
  public GameObject OxygenNoSO2CheckBox;
  public GameObject OxygenNasalCheckBox;
  public GameObject OxygenMaskCheckBox;
  public GameObject OxygenBagMaskCheckBox;
  public GameObject TimeOutBox1;
  public GameObject TimeOutBox2;
  public GameObject TimeOutBox3;
  public GameObject TimeOutBox4;
  public GameObject MainCamera;
  public GameObject MainPlayer;
  public GameObject MainPlayerNurse;
  public GameObject MainLogo;
  public GameObject uiCamera;
  public GameObject videoPlayer;
  public GameObject TextArea;
  public GameObject ErrorButton;
  public GameObject TestServer;
  public GameObject EmailAddress;
  public GameObject Password;
  public GameObject DeleteEmailAddress;
  public GameObject DeletePassword;
  public GameObject RegEmailAddress;
  public GameObject RegFirstName;
  public GameObject RegLastName;
  public GameObject EnrollmentKey;
  public Text CaseScore;
  public Text CaseTime;
  public Text DrugTime;
  public Text OAASText;
  public Text NasalText;
  public Text StartButtonText;
  public AudioSource GiveDrugAudio;
  
  // Patient models and their equipment
  public GameObject SelectedPatient;
  public GameObject SelectedSpirit;
  public GameObject Patient1;
  public GameObject Male1;
  public GameObject Male2;
  public GameObject Male3;
  public GameObject Male4;
  public GameObject Male5;
  public GameObject Female1;
  public GameObject Female2;
  public GameObject Female3;
  public GameObject Female4;
  public GameObject Female5;
  public GameObject Female6;
  public GameObject Boy1;
  public GameObject Girl1;
  public GameObject OxygenMask;
  public GameObject NasalMask;
  public GameObject BagMask;
  public GameObject NasalCannula;
  public GameObject PulseOX;
  public GameObject ECGPads;
  public GameObject BloodCuff;
  public GameObject IVHand;
  public GameObject pom;
  public GameObject nom;
  public GameObject bom;
  public GameObject noc;
  
  /// <summary>
  /// Needs scene objects named "SedationCaseSelect" and "DrugSelect" with those components; if
  /// either is missing, GameObject.Find returns null and the GetComponent call throws.
  /// </summary>
  void Start(){
    caseScript = GameObject.Find("SedationCaseSelect").GetComponent<SedationCaseSelect>();
    DrugSelect = GameObject.Find("DrugSelect").GetComponent<DrugSelect>();
    screenWidth = Screen.width;
    if(Screen.height > Screen.width){orientacionSystem = "Portrait";}
    else{orientacionSystem = "Landscape";}
    defaultUiCamerpos = uiCamera.transform.position;
    // From here on every log message passes through KeepError.
    Application.logMessageReceived += KeepError;
  }
  
  // Errors and exceptions are kept for ReportError.
  void KeepError(string condition, string stackTrace, LogType type){
    // Only errors and exceptions are kept; warnings, asserts and plain logs are ignored.
    if(type == LogType.Error || type == LogType.Exception){
      errormsg = errormsg + condition + "\n" + stackTrace + "\n";
      ErrorButton.SetActive(true);
    }
  }
  
  void Update(){
    // All clocks advance only while starttime is set.
    if(starttime){
      timer += Time.deltaTime;
      CaseTime.text = ClockText(timer);
      predicttimer += Time.deltaTime;
      // Subtracting rather than zeroing keeps the fraction, so calls stay at one per second of
      // case time: 0.98 plus a 0.05 s frame gives 1.03, one call, 0.03 left. After a frame longer
      // than 2 s the extra seconds are caught up one per frame.
      if(predicttimer >= 1f){
        predicttimer -= 1f;
        DrugSelect.PredictDrugDeltas();
      }
      if(playdrugaudio){
        drugtimer += Time.deltaTime;
        DrugTime.text = ClockText(drugtimer);
      }
    }
    // The monitor's sample point, one per 0.02 s of the beat; the synced shock waits on its tag.
    if(ECGConnected && EcgTag.Count > 0){
      ecgtimer += Time.deltaTime;
      // One point per 0.02 s, wrapped to the table length: 1.0 s gives 50 points, and with 40 tags
      // that is point 10.
      simHemoCurrentPoint = Mathf.RoundToInt(ecgtimer / 0.02f) % EcgTag.Count;
    }
  }
  
  /// <summary>
  /// Whole seconds as minutes:seconds with the fraction dropped, so 125.7 gives "02:05"; minutes
  /// past 99 simply show more digits.
  /// </summary>
  string ClockText(float seconds){
    return ((int)seconds / 60).ToString("00") + ":" + ((int)seconds % 60).ToString("00");
  }
  
  // Opening a panel hides the game UI and turns zoom off; closing it undoes both.
  void ShowPanel(GameObject panel, bool show){
    // Shows or hides the panel and sets GameUI and zoom to the opposite state, so the panel and
    // GameUI are never shown together by this call.
    panel.SetActive(show);
    GameUI.SetActive(!show);
    disablezoom = show;
  }
  
  public void HideCaseInfoUI(bool show){ ShowPanel(CaseInfoMenu, show); }
  public void HideCaseUI(bool show){ ShowPanel(SelectCaseUI, show); }
  public void ShowOxygenUI(bool show){ ShowPanel(OxygenUI, show); }
  public void ShowMenu(bool show){ ShowPanel(MenuUI, show); }
  public void ShowTVUI(bool show){ ShowPanel(TVUI, show); }
  public void ShowProfile(bool show){ ShowPanel(ProfileUI, show); }
  public void GetCaseInfo(){ ShowPanel(SelectCaseTypeUI, true); }
  
  /// <summary>
  /// Opening the monitor connects the ECG, which starts the sample point in Update; closing it
  /// leaves ECGConnected as it was.
  /// </summary>
  public void HideMonitorUI(bool show){
    ShowPanel(MonitorUI, show);
    if(show){ECGConnected = true;}
  }
  
  public void HideDrugUI(bool show){
    // OpenDrugs is called only when the menu's active state differs from the one asked for, so
    // asking for the current state does nothing.
    if(DrugSelect.DrugInfoMenu.activeSelf != show){
      DrugSelect.OpenDrugs();
    }
  }
  
  /// <summary>
  /// CaseInfoSel is "title|intro|learning|preEval|debrief|ID|model". A case just accepted starts over in
  /// state 1 and the states come from the service before the briefing shows the patient tab; otherwise the
  /// briefing shows the patient tab with the run as it is.
  /// </summary>
  public void LoadCaseInfo(){
    // Fewer than seven fields, or a case not just accepted, go straight to the patient view with
    // nothing reset.
    string[] CaseInfoRow = CaseInfoSel.Split('|');
    if(!CaseStartedNow || CaseInfoRow.Length < 7){
      caseScript.ViewPatient("Patient");
      return;
    }
    // Clearing the flag first means later calls only show the patient tab until the flag is set
    // again.
    CaseStartedNow = false;
    CaseLearningObj = CaseInfoRow[2];
    CasePreEval = CaseInfoRow[3];
    CaseID = CaseInfoRow[5];
    CaseLog = "";
    CaseScore.text = "0";
    CaseTime.text = "00:00";
    timer = 0;
    drugtimer = 0;
    predicttimer = 0;
    starttime = false;
    evaluationscore = false;
    drugscore = false;
    playdrugaudio = false;
    GiveDrugNow = false;
    ProcedureStarted = false;
    pddDeltaHR = 0;
    pddDeltaBP = 0;
    pddMIC = 0;
    // The given-drug list and CurrentState go back to the start along with the clocks and scores.
    DrugSelect.userDrugList.Clear();
    CurrentState = 1;
    // Creating the WWW starts the download, and the coroutine then waits on it; key and case id go
    // into the URL as they are, not Base64 like the account requests.
    WWW www = new WWW(url + "?getFunc=GetCaseStates&getKey=" + key + "&caseID=" + CaseID);
    // Zeroed here so this fetch gets the full five attempts.
    RetryConectionnum = 0;
    StartCoroutine(WaitForCaseStates(www));
  }
  
  /// <summary>
  /// On a non-empty reply, loads every state into the per-state arrays and then shows the patient.
  /// Otherwise it retries the same URL with a new WWW every 2.5 s, up to five attempts, and then
  /// only logs.
  /// </summary>
  IEnumerator WaitForCaseStates(WWW www){
    RetryConectionnum++;
    yield return www;
    if(www.error == null && www.text != ""){
      RetryConectionnum = 0;
      // Each array's position here is its field position in a state record: field 0 goes to
      // StateName, field 36 to StateBadDrugs. Reordering this list reassigns every field.
      string[][] columns = {StateName, RecordMsg, WhatNextMsg, SkipAheadHours, SkipAheadMsg, Rhythm, BaseHR, SpRate, STsegII, STsegV5,
        BaseABPs, BaseABPm, BaseABPd, SpontRr, SpontTv, ContRr, ContTv, ContPIP, ContPlateau, FiO2, SpO2, SpSignal, BreathSoundIndex,
        ObstructedFlag, ProcedureDoneFlag, SedatedFlag, SputumAmount, SkinMsg, LOSmsg, MonitorMsg, OperatorMsg, DoAssessScore, DoCprScore,
        DidCallHelpScore, DidPreEvalScore, FinalState, StateBadDrugs};
      // Records are separated by '{' and fields within a record by '|'.
      string[] states = www.text.Split('{');
      foreach(string[] column in columns){
        // Every slot is cleared to null first so states of a previous case cannot linger.
        Array.Clear(column, 0, column.Length);
      }
      // Record k is state k+1.
      for(int k = 0; k < states.Length && k + 1 < StateName.Length; k++){
        // At most 54 records are read, since state k+1 must stay below 55; extra records are
        // dropped.
        string[] fields = states[k].Split('|');
        // Missing trailing fields leave their arrays null for that state, and fields beyond the
        // 37th are ignored.
        for(int c = 0; c < columns.Length && c < fields.Length; c++){
          columns[c][k + 1] = fields[c];
        }
      }
      // UpdateEyeOpen reads SedatedFlag[CurrentState], which LoadCaseInfo has set to state 1.
      UpdateEyeOpen();
      caseScript.ViewPatient("Patient");
    }else if(RetryConectionnum < 5){
      yield return new WaitForSeconds(2.5f);
      StartCoroutine(WaitForCaseStates(new WWW(www.url)));
    }else{
      RetryConectionnum = 0;
      print("WWW Error: " + www.error);
    }
  }
  
  public void StartTransition(string name){
    // The search starts at index 1, so the empty slot 0 never matches; an unknown name returns -1
    // and leaves everything unchanged.
    int state = Array.IndexOf(StateName, name, 1);
    if(state < 1){
      return;
    }
    CurrentState = state;
    // A null list becomes "" so the split does not throw.
    BadDrugRow = (StateBadDrugs[state] ?? "").Split(',');
    // Rhythm files are text assets under Resources/Rhythms named after the state's Rhythm; when
    // none is found, all waveform tables keep their previous contents.
    TextAsset rhythm = Resources.Load<TextAsset>("Rhythms/" + Rhythm[state]);
    if(rhythm){
      Dictionary<string, List<string>> tables = new Dictionary<string, List<string>>{{"EcgIIHt", EcgIIHt}, {"EcgV5Ht", EcgV5Ht},
        {"SpHt", SpHt}, {"Co2Ht", Co2Ht}, {"CvpHt", CvpHt}, {"EcgTag", EcgTag}, {"RespPointCount", RespPointCount}};
      // Each line reads "Key:v1,v2,..."; a line with a known key and exactly one ':' replaces that
      // table, and other lines are skipped. For example "EcgTag:0,0,1" makes EcgTag a three-item
      // list.
      foreach(string line in rhythm.text.Split('\n')){
        string[] table = line.Trim().Split(':');
        if(table.Length == 2 && tables.ContainsKey(table[0])){
          tables[table[0]].Clear();
          tables[table[0]].AddRange(table[1].Split(','));
        }
      }
    }
    // The state's RecordMsg is logged with the case clock, then the OAAS line and the eyes follow
    // the new state.
    CaseLog = CaseLog + "\n" + CaseTime.text + " " + RecordMsg[state] + "\n";
    OAASText.text = "OAAS: " + LOSmsg[state];
    UpdateEyeOpen();
  }
  
  /// <summary>
  /// After the wait, "startdrug" lets the given drugs act; any other word is the next state's name.
  /// </summary>
  public IEnumerator WaitStartState(int seconds, string what){
    // Waits whole seconds before acting.
    yield return new WaitForSeconds(seconds);
    if(what == "startdrug"){
      GiveDrugNow = true;
    }else{
      StartTransition(what);
    }
  }
  
  public void UpdateEyeOpen(){
    if(SelectedPatient){
      // Does nothing until a patient model is selected.
      if(SedatedFlag[CurrentState] == "1"){
        SelectedPatient.GetComponent<Animator>().SetTrigger("EyesClosed");
      }else{
        SelectedPatient.GetComponent<Animator>().SetTrigger("EyesOpen");
      }
    }
  }
  
  /// <summary>
  /// The thumbs up always animates but enters the case log only while the case clock runs.
  /// </summary>
  public void ThumbsUp(){
    SelectedPatient.GetComponent<Animator>().SetTrigger("ThumbsUp");
    if(starttime){
      CaseLog = CaseLog + "\n" + CaseTime.text + " The patient gave a thumbs up.\n";
    }
  }
  
  // Setters for the patient panels' controls.
  public void SetOxygenFlow(float flow){ userOxygenFlow = flow; }
  public void SetIVRate(float rate){ ivamount = rate; }
  public void SetBolus(float amount){ bolusamount = amount; }
  public void StartProcedure(){ ProcedureStarted = true; }
  /// <summary>
  /// Switching CPR on also sets the CPR count to 1; switching it off sets it to 0.
  /// </summary>
  public void DoCPR(bool on){
    userDoingCprFlag = on;
    simHemoCprCount = on ? 1 : 0;
  }
  public void Shock(){
    // The sync checkbox is read at the moment of the shock.
    userSyncFlag = SyncCheckbox.GetComponent<Toggle>().isOn;
    simHemoZapCount = 1;
  }
  
  /// <summary>
  /// Rebuilds the condition labels: CondIndex names 0 to simNumNonDrugConds first, then
  /// DrugSelect's drug names until simNumConditions labels exist. With 23 and 53 that is 24 enum
  /// names and at most 29 drugs.
  /// </summary>
  public void InitializeSimCondStr(){
    simCondStr.Clear();
    for(int i = 0; i <= simNumNonDrugConds; i++){
      simCondStr.Add(((CondIndex)i).ToString());
    }
    for(int i = 0; i < DrugSelect.m_DrugName.Count && simCondStr.Count < simNumConditions; i++){
      simCondStr.Add(DrugSelect.m_DrugName[i]);
    }
  }
  
  /// <summary>
  /// PlayerPrefs.Save writes to disk right away rather than waiting for a normal quit.
  /// </summary>
  public void SaveUserPref(string prefkey, string value){
    PlayerPrefs.SetString(prefkey, value);
    PlayerPrefs.Save();
  }
  
  // TV video: a press pauses, dragging seeks along the bar and the release plays on from there.
  public void PlayPauseVideo(){
    // Toggles between play and pause.
    VideoPlayer player = videoPlayer.GetComponent<VideoPlayer>();
    if(player.isPlaying){player.Pause();}
    else{player.Play();}
  }
  public IEnumerator PauseTV(){
    videoPlayer.GetComponent<VideoPlayer>().Pause();
    yield break;
  }
  public void OnProgressPressDown(string name){
    videoPlayer.GetComponent<VideoPlayer>().Pause();
  }
  public void OnProgressDrag(string name){
    VideoPlayer player = videoPlayer.GetComponent<VideoPlayer>();
    // The pointer's x across the full screen width picks the same fraction of the clip: x 480 on a
    // 1920-pixel screen in a 200 s clip seeks to 50 s.
    player.time = player.length * Input.mousePosition.x / Screen.width;
  }
  public void OnProgressRelease(string name){
    // Seeks to the release position before playing on.
    OnProgressDrag(name);
    videoPlayer.GetComponent<VideoPlayer>().Play();
  }
  
  // Account requests, in the style of WaitReportErrorNow.
  public string Base64Encode(string plainText){
    // UTF-8 bytes of the text as Base64, used for every form field and the URL key of the account
    // requests.
    return Convert.ToBase64String(System.Text.Encoding.UTF8.GetBytes(plainText));
  }
  
  /// <summary>
  /// Builds an unsent POST for the given service function against the test or live address, as the
  /// toggle says, and adds the matching "test" field to the form. The caller sends and disposes it.
  /// </summary>
  UnityWebRequest AccountRequest(string func, WWWForm form){
    if(TestServer.GetComponent<Toggle>().isOn){
      getstring = testloginurl + "?getFunc=" + func + "&getKey=" + Base64Encode(urlkey);
      form.AddField("test", "1");
    }else{
      getstring = loginurl + "?getFunc=" + func + "&getKey=" + Base64Encode(urlkey);
      form.AddField("test", "0");
    }
    UnityWebRequest www = UnityWebRequest.Post(getstring, form);
    www.chunkedTransfer = false;
    return www;
  }
  
  // The reply without its p and strong tags, split on '|'; null when the request failed.
  string[] AccountReply(UnityWebRequest www){
    // A transport error or an empty body counts as no reply; any other reply, whether it says
    // Success or not, resets the shared counter.
    if(www.error != null || www.downloadHandler.text == ""){
      return null;
    }
    RetryConectionnum = 0;
    return www.downloadHandler.text.Trim().Replace("<p>","").Replace("</p>","").Replace("<strong>","").Replace("</strong>","").Split('|');
  }
  
  public void Login(){
    // Zeroed so each login gets the full five attempts.
    RetryConectionnum = 0;
    StartCoroutine(WaitLoginNow());
  }
  IEnumerator WaitLoginNow(){
    RetryConectionnum++;
    WWWForm form = new WWWForm();
    form.AddField("username", Base64Encode(EmailAddress.GetComponent<TMP_InputField>().text));
    form.AddField("password", Base64Encode(Password.GetComponent<TMP_InputField>().text));
    using (UnityWebRequest www = AccountRequest("login", form)){
      yield return www.SendWebRequest();
      string[] results = AccountReply(www);
      // A success reply needs at least seven fields: Success, user id, app type, course id,
      // simulator flag, selected case and completed-case info, in that order. An apptype of "Pro"
      // leaves demo mode through DemoSim.
      if(results != null && results.Length > 6 && results[0] == "Success"){
        userID = results[1];
        apptype = results[2];
        courseID = results[3];
        enablesimulator = results[4];
        SelectedCaseSim = results[5];
        CompletedSimCaseInfo = results[6];
        // The saved Part 9 and Part 10 choices are read per course: courseID "12" reads the key
        // "Simulator Part9 Category12".
        Part9SelectedCategory = PlayerPrefs.GetString("Simulator Part9 Category" + courseID, "");
        Part9SelectedCase = PlayerPrefs.GetString("Simulator Part9 Case" + courseID, "");
        Part10SelectedCategory = PlayerPrefs.GetString("Simulator Part10 Category" + courseID, "");
        Part10SelectedCase = PlayerPrefs.GetString("Simulator Part10 Case" + courseID, "");
        LoginUI.SetActive(false);
        ShowProfile(true);
      }else if(results != null){
        TextArea.GetComponent<TMP_InputField>().text = "Login failed. Please check your email address and password.";
      }else if(RetryConectionnum < 5){
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(WaitLoginNow());
      }else{
        RetryConectionnum = 0;
        print("WWW Error: " + www.error);
        TextArea.GetComponent<TMP_InputField>().text = "Unable to connect to the internet or server. Please refresh and verify you have internet access, or try back later.";
      }
    }
  }
  
  /// <summary>
  /// "verify" asks whether the address is free and the enrollment key valid; "approved" registers the
  /// account. VerifyEmail is set when the answer is in, also after a failure, for Purchaser waits on it.
  /// </summary>
  public IEnumerator WaitForRegisterRequest(string what){
    // Any value other than "approved" sends verifyUser, but only "verify" reads the answer's
    // flags.
    RetryConectionnum++;
    WWWForm form = new WWWForm();
    form.AddField("username", Base64Encode(RegEmailAddress.GetComponent<TMP_InputField>().text));
    string func = "verifyUser";
    if(what == "approved"){
      func = "registerUser";
      form.AddField("first", Base64Encode(RegFirstName.GetComponent<TMP_InputField>().text));
      form.AddField("last", Base64Encode(RegLastName.GetComponent<TMP_InputField>().text));
      form.AddField("proinfo", Base64Encode(proinfo));
    }
    form.AddField("enrollkey", Base64Encode(EnrollmentKey.GetComponent<TMP_InputField>().text));
    using (UnityWebRequest www = AccountRequest(func, form)){
      yield return www.SendWebRequest();
      string[] results = AccountReply(www);
      // A retried attempt ends here without setting VerifyEmail; the attempt that gets a reply, or
      // the last one, sets it.
      if(results == null && RetryConectionnum < 5){
        yield return new WaitForSeconds(2.5f);
        StartCoroutine(WaitForRegisterRequest(what));
        yield break;
      }
      if(results != null && results[0] == "Success"){
        // A verify reply "Success|1|0" sets VerifyApproved true and EnrollmentApproved false; for
        // a registration the second field becomes userID.
        if(what == "verify" && results.Length > 2){
          VerifyApproved = results[1] == "1";
          EnrollmentApproved = results[2] == "1";
        }else if(what == "approved" && results.Length > 1){
          userID = results[1];
        }
      }
      // Out of attempts: the counter is reset and the error logged, and VerifyEmail is still set
      // below.
      if(results == null){
        RetryConectionnum = 0;
        print("WWW Error: " + www.error);
      }
      // Only ever set to true here; clearing it before a new request is left to the caller.
      VerifyEmail = true;
    }
  }
  
  public void DeleteUserAccount(){
    StartCoroutine(WaitDeleteUserAccountNow());
  }
  
  /// <summary>
  /// Clears the account fields, which makes DemoSim true again, and shows the login panel. Passing
  /// true also quits the application, which has no effect in the editor.
  /// </summary>
  public void QuitGame(bool quit){
    userID = "";
    apptype = "";
    proinfo = "";
    LoginUI.SetActive(true);
    if(quit){
      Application.Quit();
    }
  }
}
