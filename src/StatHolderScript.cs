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
using TMPro;
using Image = UnityEngine.UI.Image;
using Resources = UnityEngine.Resources;


public partial class StatHolderScript : MonoBehaviour {  
  
  /// <summary>
  /// Each call is one attempt. RetryConectionnum is raised before anything else, so with the limit
  /// of 5 there are at most five attempts. The same counter is shared with WaitReportErrorNow.
  /// </summary>
  IEnumerator WaitDeleteUserAccountNow(){
    RetryConectionnum++;
    // If the password, email or userID is empty, nothing is sent and QuitGame is not reached.
    if(DeletePassword.GetComponent<TMP_InputField>().text != "" && DeleteEmailAddress.GetComponent<TMP_InputField>().text != "" && userID != ""){
      print("Deleting User Account");
      // Every posted value passes through Base64Encode, and so does the key that goes into the
      // query string.
      string postpass =  Base64Encode(DeletePassword.GetComponent<TMP_InputField>().text);
      string postemail =  Base64Encode(DeleteEmailAddress.GetComponent<TMP_InputField>().text);
      string posturlkey =  Base64Encode(urlkey);
      string postuserid =  Base64Encode(userID);
      
      WWWForm form = new WWWForm();
      form.AddField("username", postemail);
      form.AddField("password", postpass);
      form.AddField("uid", postuserid);
      
      // The toggle picks the URL and also sets the test field below, so the two always agree.
      if(TestServer.GetComponent<Toggle>().isOn){
        getstring = testloginurl + "?getFunc=deleteUserAccount&getKey=" + posturlkey;
      }else{
        getstring = loginurl + "?getFunc=deleteUserAccount&getKey=" + posturlkey;
      }
      if(TestServer.GetComponent<Toggle>().isOn){form.AddField("test", "1");}
      else{form.AddField("test", "0");}
      
      using (UnityWebRequest www = UnityWebRequest.Post(getstring, form))
      {
        // The body is sent with a fixed length rather than chunked encoding.
        www.chunkedTransfer = false;
        yield return www.SendWebRequest();
        
        if (www.error == null)
        {
          // The counter resets on any transport success, even if the reply does not read Success.
          RetryConectionnum = 0;
          if(www.downloadHandler.text != ""){
            // The p and strong tags are stripped, then the reply is split on '|'. For example,
            // "<p>Success|x</p>" gives ["Success","x"], and only an exact "Success" in the first
            // field counts.
            string[] results = www.downloadHandler.text.Trim().Replace("<p>","").Replace("</p>","").Replace("<strong>","").Replace("</strong>","").Split('|');
            
            if(results.Length > 0 && results[0] == "Success"){
              print("Delete Successful");
            }
          }
        }else{
          // A retry waits 2.5 s and runs as a fresh coroutine, which starts by raising the counter
          // again.
          if(RetryConectionnum < 5){
            yield return new WaitForSeconds(2.5f);
            StartCoroutine(WaitDeleteUserAccountNow());
          }else{
            RetryConectionnum = 0;
            print("WWW Error: " + www.error);
          }
        }
      }
      QuitGame(true);
    }
  }
  
  
  /// <summary>
  /// When errormsg is empty, the user is told in the text area instead of a request being sent.
  /// </summary>
  public void ReportError(){
    if(errormsg != ""){
      StartCoroutine(WaitReportErrorNow());
    }else{
      TextArea.GetComponent<TMP_InputField>().text = "No Error Found.";
    }
  }
  IEnumerator WaitReportErrorNow(){
    RetryConectionnum++;
    // A missing userID or email ends the coroutine without any message to the user.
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
      // This always uses loginurl and never sends a test field, whatever the TestServer toggle
      // says.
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
              TextArea.GetComponent<TMP_InputField>().text = "Error Has Been Sent. You Can close out, refresh, log back in, and try again. We will run test and respond back to you. If no response after a day, please contact us.";
              // The button is hidden once the server confirms, so the same report is not sent
              // again.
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
  /// Switches from the quiz camera back to the player and main camera before the profile is shown.
  /// </summary>
  public void VerifyProfileNow(){
    QuizUI.SetActive(false);
    QuizCamera.SetActive(false);
    MainPlayer.SetActive(true);
    MainCamera.SetActive(true);
    ShowProfile(true);
  }
  
  
  
  
  
  /// <summary>
  /// Values run 0 to 24 in order, with ventPco2 at 23, the same as simNumNonDrugConds. iDrug is
  /// pinned to 54, so 25 to 53 have no name.
  /// </summary>
  public enum CondIndex {none=0, time, airwayChinLift, airwayOral, airwayNasal, airwaySuction, o2souceNoO2, o2sourceNasal, o2sourceFaceMask, o2sourceBVM, drugMIC, drugNitrous, drugTotalSed, totalFluidAdmin,
    positionTrend, positionRevTrend, positionLevel, procedureDoing, resusDoingCPR, resusDefib, resusSync , ventCont, ventO2sat, ventPco2, bDrug, iDrug = 54};
  
  
  public string options = "--format best[protocol=m3u8]";
  
  public int[] SID = new int[40];
  
  // variables used by controller and task generator
  public string[] StateName = new string[55]; // abbreviated state name
  public string[] RecordMsg = new string[55];
  public string[] WhatNextMsg = new string[55];
  
  public string[] SkipAheadHours = new string[55]; // hours duration to skip to next state
  public string[] SkipAheadMsg = new string[55]; // string to match with World.text2.text
  
  public string[] Rhythm = new string[55];          // rhythm name
  public string[] BaseHR = new string[55];          // baseline heart rate to start this state (uses state transition time)
  public string[] SpRate = new string[55];          // spontaneous respiratory rate with posture effects
  /// <summary>
  /// For example, -15 means 1.5 mV of ST depression.
  /// </summary>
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
  public string[] StateBadDrugs = new string[55];
  
  
  public Vector3 OriginalCameraPos = new Vector3(0.0f, 0.0f, 0.0f);
  public Vector3 startCameraPos = new Vector3(0.0f, 0.0f, 0.0f);
  public string moveCameraType = "";
  
  public List<GameObject> PatientList = new List<GameObject>();
  public string CertificateLinkTest = "&action=get";
  public string CertificateLink = "&action=get";
  
  /// <summary>
  /// Limits the inspector slider to 0.1 to 10.
  /// </summary>
  [Range(0.1f, 10f)]
  public float thickness = 1f;
  public Color redcolor = Color.red;
  public Color greencolor = Color.green;
  public Color yellowcolor = Color.yellow;
  public bool traceInitialLine = true;
  
  public float yMax = 100f;
  public float xRange = 10f;
  
  public int simNumNonDrugConds=23; // gap between non-drug conds and the drug conditions 
  public int simNumConditions=53;      // update simNumConditions if you add conditions to StatHolderScript!
  public List<string> simCondStr = new List<string>();
  /// <summary>
  /// 75 samples that never rise, going from 29 down to 0.
  /// </summary>
  public int[] zapHt={29,29,28,28,27,27,26,26,25,24,23,22,21,20,19,18,17,16,15,14,13,12,12,11,11,10,10,10,
    9,9,9,8,8,8,7,7,7,6,6,6,5,5,5,5,4,4,4,4,4,3,3,3,3,3,3,2,2,2,2,2,2,2,1,1,1,1,1,1,1,1,1,0,0,0,0};
  
  /// <summary>
  /// 62 samples that start and end at 0, peaking at 50 and bottoming at -35.
  /// </summary>
  public int[] cprHt = {0,10,20,30,40,46,47,48,49,50,50,50,50,50,50,50,50,50,50,50,49,48,44,40,36,32,28,20,15,10,5,0,
    -4,-8,-12,-16,-20,-24,-27,-30,-33,-34,-35,-35,-35,-35,-35,-35,-35,-30,-27,-24,-21,-18,-15,-12,-9,-6,-4,-2,0,0};
  
}
