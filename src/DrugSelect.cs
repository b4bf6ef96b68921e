using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using System.Xml.Schema;
using System;

public class DrugSelect : MonoBehaviour
{
	public List<UserDrugAdmin> userDrugList = new List<UserDrugAdmin>();

	//web page access
	private string url;
	private string getstring;
	private string key;
	private StatHolderScript statScript;
	private GameObject DrugInfo;
	public int drugindex;
	private string[] DrugNames;
	private string[] DrugInfoRow;
	private GameObject DrugDetail;
	private Text DrugDetailText;
	public string DrugInfoSel;
	public Text DrugInfoText;
	public Text RecentDrugsGiven;
	public string DrugID;
	public string DrugName; 
	public string DrugDescription;
	public string DrugDetails;
	public string[] DrugDoseInfo;
	public string[] SelectedDrugDoseInfo;
	public float Dosage;
	public float effectMagnitude;
	public float bolusE100;
	public int DrugTime;
	public int DrugT;
	public string DrugEffect;
	public List<string> m_DrugID = new List<string>();
	public List<string> m_DrugName = new List<string>();
	public List<string> m_DrugDescription = new List<string>();
	public List<string> m_DrugDetails = new List<string>();
	public List<string> DrugsGiven = new List<string>();
	public GameObject DrugDropDown;
	public GameObject DrugDoseDropDown;
	public Text DrugDoseText;
	public bool ContinueDrug;
	public GameObject DrugInfoMenu;
	public int userDrugIndexSelected;
	public int RetryConectionnum;


	// Use this for initialization
	void Start ()
	{
		statScript = GameObject.Find("GameScript").GetComponent<StatHolderScript>();
		DrugInfo = GameObject.Find("DrugInfoText");
		DrugDetail = GameObject.Find("DrugDetailText");
		userDrugList.Clear();
	}
	void Update(){
		if (Input.GetAxis("Mouse ScrollWheel") != 0f){
			if(statScript.DrugInfoMenu.activeSelf == true){
				#if UNITY_EDITOR
				if(Input.GetAxis("Mouse ScrollWheel") > 0){
					if(DrugInfoText){ DrugInfoText.fontSize++;}
					if(RecentDrugsGiven){ RecentDrugsGiven.fontSize++; }
				}else{
					if(DrugInfoText){ DrugInfoText.fontSize--;}
					if(RecentDrugsGiven){ RecentDrugsGiven.fontSize--; }
				}
				if(RecentDrugsGiven){
					if(RecentDrugsGiven.fontSize > 50){ RecentDrugsGiven.fontSize = 50; }
					if(RecentDrugsGiven.fontSize < 16){ RecentDrugsGiven.fontSize = 16; }
				}
				if(DrugInfoText){ 
					if(DrugInfoText.fontSize > 50){ DrugInfoText.fontSize = 50; }
					if(DrugInfoText.fontSize < 16){ DrugInfoText.fontSize = 16; }
				}
				#endif
			}
		}
			if (Input.touchCount == 2)
			{
			// Store both touches.
			if (!statScript.DrugInfoMenu.activeSelf)
				return;
			Touch touchZero = Input.GetTouch(0);
			Touch touchOne = Input.GetTouch(1);

			// Find the position in the previous frame of each touch.
			Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
			Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

			// Find the magnitude of the vector (the distance) between the touches in each frame.
			float prevTouchDeltaMag = (touchZeroPrevPos - touchOnePrevPos).magnitude;
			float touchDeltaMag = (touchZero.position - touchOne.position).magnitude;

			// Find the difference in the distances between each frame.
			float deltaMagnitudeDiff = touchDeltaMag - prevTouchDeltaMag;
				if (DrugInfoText)
					{
						if (deltaMagnitudeDiff > 0)
						{	DrugInfoText.fontSize++;}
						else
						{DrugInfoText.fontSize--;}
						if (DrugInfoText.fontSize > 50)
						{ DrugInfoText.fontSize = 50; }
						if (DrugInfoText.fontSize < 12)
						{ DrugInfoText.fontSize = 12; }
					}
				if(RecentDrugsGiven)
				{
					if (deltaMagnitudeDiff > 0)
					{RecentDrugsGiven.fontSize++; }
					else
					{ RecentDrugsGiven.fontSize--; }

					if (RecentDrugsGiven.fontSize > 50)
					{ RecentDrugsGiven.fontSize = 50; }
					if (RecentDrugsGiven.fontSize < 12)
					{ RecentDrugsGiven.fontSize = 12; }
				}
			}

	}

	public void IncreaseFontNow(int direction)
	{

		if (DrugInfoText)
			{
                if (direction > 0)
				{DrugInfoText.fontSize++;}
				else
				{DrugInfoText.fontSize--; }
				if (DrugInfoText.fontSize > 50)
				{ DrugInfoText.fontSize = 50; }
				if (DrugInfoText.fontSize < 16)
				{ DrugInfoText.fontSize = 16; }
			}
			if(RecentDrugsGiven)
			{
				if (direction > 0)
				{RecentDrugsGiven.fontSize++; }
				else {RecentDrugsGiven.fontSize--;}
				if (RecentDrugsGiven.fontSize > 50)
				{ RecentDrugsGiven.fontSize = 50; }
				if (RecentDrugsGiven.fontSize < 16)
				{ RecentDrugsGiven.fontSize = 16;}
			}

	}

	public void OpenDrugs()
	{
		print("Open Drugs");
		//Disable UI
		if (DrugInfoMenu.activeSelf == true)
		{
			DrugInfoMenu.SetActive(false);
			statScript.uiCamera.GetComponent<Camera>().fieldOfView = statScript.zoomOutMax;
			statScript.uiCamera.transform.position = statScript.defaultUiCamerpos;
			statScript.GameUI.SetActive(true);
			if (statScript.NewCaseMenu == true)
				statScript.GameUINew.SetActive(true);
			statScript.disablezoom = false;

		}
		else{
			DrugInfoMenu.SetActive(true);
			statScript.disablezoom = true;
			statScript.GameUI.SetActive(false);
			if (statScript.NewCaseMenu == true)
				statScript.GameUINew.SetActive(false);

			if(DrugDropDown.GetComponent<Dropdown>().value > 0)
			{
				DrugDoseDropDown.SetActive(true);
			}
			else{
				DrugDoseDropDown.SetActive(false);
			}
		}
	}

	#region Web Service
	public void GetDrugNames(){
		DrugDoseDropDown.SetActive(false);
		DrugInfoText.text = "Loading Drug Names... Please Wait...";
		url = statScript.url;
		key = statScript.key;
		getstring = url + "?getFunc=GetDrugs&getKey=" + key;
		print("Get URL: "+url + "?getFunc=GetDrugs");
		WWW www = new WWW(getstring);
		RetryConectionnum = 0;
		StartCoroutine(WaitForRequestGetDrugNames(www));
	}
	public void SelectDrug ()
	{
		string DrugName = DrugDropDown.GetComponent<Dropdown>().options[DrugDropDown.GetComponent<Dropdown>().value].text;
		statScript.AcceptCaseButton.SetActive(false);
		print("Change Drug Type: " + DrugName);
		if(DrugName != "")
		{
			DrugInfoText.text = "Loading Drug Info for " + DrugName + ".. Please Wait...";
			url = statScript.url;
			key = statScript.key;
			getstring = url + "?getFunc=GetDrugInfo&getKey=" + key + "&drugName="+DrugName;
			print("Get URL: "+url + "?getFunc=GetDrugInfo&drugName="+DrugName);
			WWW www = new WWW(getstring);
			RetryConectionnum = 0;
			StartCoroutine(WaitForRequest(www));
		}
	}
		public void SelectDrugNew ()
	{
		string SelectedDrugName = DrugDropDown.GetComponent<Dropdown>().options[DrugDropDown.GetComponent<Dropdown>().value].text;
		drugindex = DrugDropDown.GetComponent<Dropdown>().value;
		drugindex = drugindex-1;
		statScript.AcceptCaseButton.SetActive(false);
		print("Change Drug Type: " + SelectedDrugName);
		if(SelectedDrugName != "" && SelectedDrugName != "Select Drug" && DrugDropDown.GetComponent<Dropdown>().value > 0)
		{
			DrugInfoText.text = "Loading Drug Info for " + SelectedDrugName + ".. Please Wait...";
			
			DrugName = m_DrugName[drugindex];
			DrugDetails = m_DrugDetails[drugindex];
			DrugDetails = DrugDetails.Replace("!","");
			DrugDescription = m_DrugDescription[drugindex];
			DrugDoseInfo = DrugDetails.Split(","[0]);
			string DrugDose = DrugDoseInfo[2];
			bool precisionflag = false;
			if(DrugDose.IndexOf("mg") > -1){
				DrugDose = "mg IV";
			}
			else if (DrugDose.IndexOf("ml") > -1)
			{
				DrugDose = "ml IV";
			}
			else if (DrugDose.IndexOf("mcg") > -1)
			{
				DrugDose = "mcg IV";
			}
			else if (DrugDose.IndexOf("puff") > -1)
			{
				DrugDose = "puff by nebuilzer";
			}
			DrugDoseText.GetComponent<Text>().text = DrugDose;
			DrugInfoText.text = "Drug Info Loaded Successfully.";
			DrugInfoText.text = DrugName + "\n" + DrugDescription;
			GameObject.Find("ButtonYesDrugUI").SetActive(true);
			DrugDoseDropDown.SetActive(true);
			DrugDoseDropDown.GetComponent<Dropdown>().ClearOptions();
			string strMin = DrugDoseInfo[3];
			string strMax = DrugDoseInfo[4];
			string strDose = strMin.Replace("!", "");
			strMax = strMax.Replace("!", "");
			float DoseMin = float.Parse(strDose);
			float DoseMax = float.Parse(strMax);
			string min = "";
			if(strDose.IndexOf(".") > -1){
				min = "0.0";
				precisionflag = false;
			}
			else{
				min = "0";
				precisionflag = true;
			}

			List<string> unitStrings = new List<string>{min}; 
			for(;DoseMin <= DoseMax;DoseMin = DoseMin+float.Parse(strDose))
			{
				string temp = DoseMin.ToString();
				if(!precisionflag){
				temp = DoseMin.ToString("0.00");
				}
				unitStrings.Add(""+temp); 
			}
			DrugDoseDropDown.GetComponent<Dropdown>().AddOptions(unitStrings);
		}
		else{
		DrugDoseDropDown.GetComponent<Dropdown>().ClearOptions();
		DrugDoseDropDown.SetActive(false);
		}
	}

	public void GetDrugData ()
	{
		print("Get Drug Data: ");
		url = statScript.url;
		key = statScript.key;
		getstring = url + "?getFunc=GetDrugData&getKey=" + key;
		print("Get URL: "+url + "?getFunc=GetDrugData");
		WWW www = new WWW(getstring);
		RetryConectionnum = 0;
		StartCoroutine(WaitForRequestDrugData(www));
	}

	#endregion
	public void AcceptDrug()
	{
		statScript.disablezoom = false;
		print("Accept Drug");
		if(drugindex >= 0)
			{
			print("Drug ID & DropDown Value"+ drugindex+ " : "+DrugDropDown.GetComponent<Dropdown>().value);
			if (DrugDropDown.GetComponent<Dropdown>().value > 0)
			{
				string DrugName = DrugDropDown.GetComponent<Dropdown>().options[DrugDropDown.GetComponent<Dropdown>().value].text;
				string DrugUnit = DrugDoseDropDown.GetComponent<Dropdown>().options[DrugDoseDropDown.GetComponent<Dropdown>().value].text;
				bool DrugConTest = true;
				if (DrugDoseInfo[6].Trim() == "SedSimRes.IV")	{
					if (statScript.ivamount > 0){
						DrugConTest = true;
					}
					else{
						DrugConTest = false;
						RecentDrugsGiven.GetComponent<Text>().text = RecentDrugsGiven.GetComponent<Text>().text+"\n\n"+"** Please make sure IV has been started. **";
						int CaseScore = int.Parse(statScript.CaseScore.GetComponent<Text>().text);
						statScript.CaseScore.GetComponent<Text>().text = (CaseScore-100).ToString();
						statScript.drugscore = true;
						statScript.CaseLog = statScript.CaseLog + "\n" + statScript.CaseTime.GetComponent<Text>().text + " You attempted to administered " + DrugName +" prior to starting IV (-100 points)\n";
					}
				}
				Dosage = float.Parse(DrugUnit);
				print("Drug Dosage"+Dosage+" : drugcont"+DrugConTest);
				if (Dosage > 0 && DrugConTest == true)
				{
					statScript.HideDrugUI(false);
					int currentDrugID = DrugDropDown.GetComponent<Dropdown>().value;
					userDrugIndexSelected = currentDrugID - 1;
					RecentDrugsGiven.GetComponent<Text>().text = RecentDrugsGiven.GetComponent<Text>().text+"\n\n"+DrugName+ " ("+DrugUnit + " " + DrugDoseText.GetComponent<Text>().text +") Time: "+ statScript.CaseTime.GetComponent<Text>().text;
					statScript.CaseLog = statScript.CaseLog + "\n" + statScript.CaseTime.GetComponent<Text>().text + " You administered " + DrugName + " ("+DrugUnit + " " + DrugDoseText.GetComponent<Text>().text +")\n";
					statScript.DrugID = m_DrugID[drugindex];
					DrugDetails = m_DrugDetails[drugindex];
					DrugDetails = DrugDetails.Replace("!","");
					SelectedDrugDoseInfo = DrugDetails.Split(","[0]);
					DrugT = int.Parse(SelectedDrugDoseInfo[5]);
					DrugEffect = SelectedDrugDoseInfo[7];
					effectMagnitude = float.Parse(SelectedDrugDoseInfo[8]);
					bolusE100 = float.Parse(SelectedDrugDoseInfo[9]);
					DrugTime = int.Parse(SelectedDrugDoseInfo[10]);
					
					btnDrugOrderConfirm_Click();
					if (statScript.playdrugaudio == false)
					{
						StartCoroutine(statScript.WaitStartState(46, "startdrug"));
						statScript.DrugTime.GetComponent<Text>().text = "00:00";
						statScript.drugtimer = 0;
						statScript.DrugTimeBox.SetActive(true);
						statScript.playdrugaudio = true;
						statScript.GiveDrugAudio.Play();
					}
					else if(statScript.drugtimer > 0){
						StartCoroutine(statScript.WaitStartState(5, "startdrug"));
					}

					string testbaddrug = DrugName.ToLower();
					foreach (string drug in statScript.BadDrugRow)
					{
						if (drug.ToLower() == testbaddrug)
						{
							RecentDrugsGiven.GetComponent<Text>().text = RecentDrugsGiven.GetComponent<Text>().text + "\n** Bad Drug Given ** " + DrugName;
							statScript.BadDrugGiven = true;
                            statScript.drugscore = true;
                            int CaseScore = int.Parse(statScript.CaseScore.GetComponent<Text>().text);
                            statScript.CaseScore.GetComponent<Text>().text = (CaseScore - 100).ToString();
                            statScript.CaseLog = statScript.CaseLog + "\n" + statScript.CaseTime.GetComponent<Text>().text + " " + DrugName+" (**Bad Drug Given **)" + DrugName+" (-100 points)\n";
                        }
                        else{
                            if (statScript.drugscore == false && Array.FindIndex(statScript.BadDrugRow, bad => bad.ToLower() == testbaddrug) < 0)
                            {
                                int CaseScore = int.Parse(statScript.CaseScore.GetComponent<Text>().text);
                                statScript.CaseScore.GetComponent<Text>().text = (CaseScore + 100).ToString();
                                statScript.drugscore = true;
                                statScript.CaseLog = statScript.CaseLog + "\n" + statScript.CaseTime.GetComponent<Text>().text + " You administered " + DrugName + " (+100 points)\n";
                            }
						}
					}
					Dosage = float.Parse(DrugUnit);
					DrugDoseDropDown.GetComponent<Dropdown>().value = 0;
				}
				else{
					RecentDrugsGiven.GetComponent<Text>().text = RecentDrugsGiven.GetComponent<Text>().text+"\n** Please select amount **";
				}
			}
		}
	}
	
	//DrugAdmin
		public void btnDrugOrderConfirm_Click(){
			StartCoroutine(startDrugNow());
		}
		
		private IEnumerator startDrugNow() {
		yield return new WaitForSeconds (2.0f);
		print("***************Start Drug Now:"+Dosage+ " UnitSTR:"+ DrugDoseText.GetComponent<Text>().text + " User Drug List Count:"+userDrugList.Count + " User Drug Index Selected:"+userDrugIndexSelected);
		float DrugAmount = Dosage;
		string DrugUnitStr = DrugDoseText.GetComponent<Text>().text;
if (DrugAmount > 0){
		float BolusSec = 20;
		bool DrugFound = false;
			if(userDrugList.Count > 0)
					{
				for(int i=0;i < userDrugList.Count;i++)
				{
					if(userDrugList[i].Id == userDrugIndexSelected)
					{
						//Bolus exists add
						float BolusLevel = userDrugList[i].BolusLevel;
						DrugFound = true;
						print("**** Increase Bolus Level: "+(BolusLevel+DrugAmount));
						userDrugList[i].BolusAmount = DrugAmount;
						userDrugList[i].BolusLevel = (BolusLevel+DrugAmount);
						userDrugList[i].BolusFlag = true;
						userDrugList[i].BolusUnit = DrugUnitStr;
							if (userDrugList[i].BolusTime > 0)
							{
							//Restart the drug action if the time has strayed beyond BolusTime + DrugTime
							if(statScript.timer >= (userDrugList[i].BolusTime + userDrugList[i].drugTime)){
									print("Reset Bolus Time:"+(userDrugList[i].BolusTime + userDrugList[i].drugTime) + " Current Time:"+ statScript.timer);
									userDrugList[i].BolusTime = statScript.timer;
									userDrugList[i].BolusLevel = DrugAmount;
							}
							else{
									print("Add Bolus Time:"+ (userDrugList[i].BolusTime + BolusSec) + " Current Time:"+ statScript.timer);
									userDrugList[i].BolusLevel = (BolusLevel+DrugAmount);
									userDrugList[i].BolusTime = userDrugList[i].BolusTime - BolusSec;
								}
							}
							else{
									userDrugList[i].BolusTime = statScript.timer;

							}
						
						print("Update UserDrugList"+userDrugIndexSelected+" Timer: "+ userDrugList[i].BolusTime+" Level: "+ userDrugList[i].BolusLevel + " effectM: "+effectMagnitude+ " Drug Effect: "+DrugEffect+ " Drug Time: "+DrugTime+" Drug Name: "+DrugName);
				}
				}
			}
				if(DrugFound == false){
						print("Add to UserDrugList"+userDrugIndexSelected+" Timer: "+statScript.timer + " Amount: "+ DrugAmount + " effectM: "+effectMagnitude+ " Drug Effect: "+DrugEffect+ " Drug Time: "+DrugTime+" Drug Name: "+DrugName);
						userDrugList.Add(new UserDrugAdmin(userDrugIndexSelected, DrugAmount,DrugAmount,true,statScript.timer,DrugUnitStr,effectMagnitude,bolusE100,DrugTime,DrugEffect,DrugT,DrugName));
						DrugsGiven.Add(DrugName);

				}

		}
	}

	public void PredictDrugDeltas(){
	float userDeltaHR = 0;
	float userDeltaMAP = 0;
	float userDeltaMIC = 0;
		if(userDrugList.Count > 0)
		{
			if (statScript.GiveDrugNow == true)
			{
	float calc;		
				for(int i=0;i < userDrugList.Count;i++)
				{			
				if(userDrugList[i].BolusLevel > 0)
				{ 
					if ((statScript.timer - userDrugList[i].BolusTime) > (userDrugList[i].drugTime/4.5)){
					calc = (userDrugList[i].BolusLevel * userDrugList[i].EffectMagnitude)/(userDrugList[i].BolusE100 *statScript.caseLeanBodyMass);
						switch (userDrugList[i].drugEffect){
							case "DrugEffect.hr":
							userDeltaHR += calc;
							break;
							case "DrugEffect.bp":
							userDeltaMAP += calc;
							break;
							case "DrugEffect.mic":
							userDeltaMIC += calc;
                            break;
					}
					//Decrease the BolusLevel to delete after duration
					if ((statScript.timer - userDrugList[i].BolusTime) > userDrugList[i].drugTime){
					userDrugList[i].BolusLevel =  userDrugList[i].BolusLevel * 0.997f;
					}
				}
                }
				}
			}
		}
			userDeltaHR = Math.Min(userDeltaHR, 10f);//Limit change
			statScript.pddDeltaHR = statScript.pddDeltaHR + 0.02f * (userDeltaHR - statScript.pddDeltaHR);

			userDeltaMAP = Math.Min(userDeltaMAP,10f);//Limit change
			statScript.pddDeltaBP = statScript.pddDeltaBP + 0.02f * (userDeltaMAP - statScript.pddDeltaBP);

			userDeltaMIC = Math.Min(userDeltaMIC,3f);//Limit change
			ContinueDrug = false;
			statScript.pddMIC = statScript.pddMIC + 0.03f * (userDeltaMIC - statScript.pddMIC);

            statScript.pddTsed = statScript.pddMIC + statScript.prpNitrous;
            if (statScript.userDoingCprFlag)
            {
                statScript.pddHR = 102f;
                statScript.pddABPs = 64f;
            }
            else
            {
                statScript.pddHR = Math.Max(0f, float.Parse(statScript.BaseHR[statScript.CurrentState]) + statScript.pddDeltaHR);
                statScript.pddABPs = Math.Max(18f, float.Parse(statScript.BaseABPs[statScript.CurrentState]) + statScript.pddDeltaBP);
            }
            statScript.pddSpRate = Math.Max(0f, float.Parse(statScript.SpRate[statScript.CurrentState]) + statScript.pddDeltaHR);
			statScript.pddABPd = Math.Max(18f, float.Parse(statScript.BaseABPd[statScript.CurrentState]) + statScript.pddDeltaBP);
			statScript.pddABPm = Math.Max(18f, float.Parse(statScript.BaseABPm[statScript.CurrentState]) + statScript.pddDeltaBP);

			if(statScript.bolusamount > 0 && statScript.ivamount > 0){
				float iv_rate = statScript.ivamount/3600;
				float Bolus = statScript.bolusamount;
				float iv_bolus = 0;
				for (int i = 1; i <= 1; i++){
				iv_bolus = Bolus + iv_rate;

				statScript.pddTfluids = statScript.pddTfluids + iv_bolus;
				statScript.userIvFluidBolusAmount = 0;
					}
				}
	}

	private IEnumerator WaitStartTime(float targetMIC) {
		yield return new WaitForSeconds (10f);
		statScript.pddMIC = statScript.pddMIC + 0.02f * (targetMIC - statScript.pddMIC);
		if (targetMIC > 0)
			print("****Add MIC **** "+statScript.pddMIC);
	}

	public void CancelDrug (string name)
	{
		print("Hide Drug UI");
		statScript.HideDrugUI(false);
	}
	private IEnumerator WaitForRequestGetDrugNames (WWW www)
	{
		RetryConectionnum += 1;
		yield return www;
		if (www.error == null)
		{
			if (www.text != "")
			{	//Update Drug Name drop down
				DrugDropDown.GetComponent<Dropdown>().ClearOptions();		
				print(www.text);
				DrugNames = www.text.Split("|"[0]);
				List<string> unitStrings = new List<string>();
				{
				for (int i = 0; i < DrugNames.Length; i++)
					{
						unitStrings.Add(DrugNames[i]); 
					}
				}
				if(unitStrings.Count > 0)
				{
				DrugDropDown.GetComponent<Dropdown>().AddOptions(unitStrings);
				DrugInfoText.text = "Drug Names Loaded Successfully.\n Select Drug for more Info.";
				}
				else{
				DrugInfoText.text = "Drug Names failed to load.\n Check Internet Connection.";
				}
			}
			else{
				if (RetryConectionnum < 5)
				{
				DrugInfoText.text = "Error returning data. Retry in 3 seconds...";
				yield return new WaitForSeconds(2.5f);
				StartCoroutine(WaitForRequestGetDrugNames(new WWW(www.url)));
				}
				else{
				RetryConectionnum = 0;
				print("WWW Error: "+www.error);
				DrugInfoText.text = "There was an issue returning data. Please verify your internet connection, or try back later. We may be doing maintenance...";
				}
			}
		}
		else {
			if (RetryConectionnum < 5)
			{
			DrugInfoText.text = "Error Connecting to the server. Retry in 3 seconds...";
			yield return new WaitForSeconds(2.5f);
			StartCoroutine(WaitForRequestGetDrugNames(new WWW(www.url)));
			}
			else
				{
				RetryConectionnum = 0;
				print("WWW Error: "+www.error);
				DrugInfoText.text = "There was an issue connecting to the database server online. Please verify your internet connection, or try back later. We may be doing maintenance...";
				}
		}    
	}

	private IEnumerator WaitForRequestDrugData (WWW www)
	{
		RetryConectionnum += 1;
		yield return www;
		if (www.error == null)
		{
			if (www.text != "")
			{		
				DrugInfoRow = www.text.Split("]"[0]);
				List<string> unitStrings = new List<string>();
				{			
							unitStrings.Add("Select Drug");
				}
				for (int i = 0; i < DrugInfoRow.Length; i++)
				{
					if(DrugInfoRow[i] != "")
						{
						DrugNames = DrugInfoRow[i].Split("|"[0]);
							if(DrugNames.Length > 3){
											m_DrugID.Add (DrugNames[0]);
											m_DrugName.Add (DrugNames[1]);
											m_DrugDescription.Add (DrugNames[2]);
											m_DrugDetails.Add (DrugNames[3]);
									unitStrings.Add(DrugNames[1]);
						}	
					}
				}
				if(unitStrings.Count > 0)
				{
				DrugDropDown.GetComponent<Dropdown>().AddOptions(unitStrings);
				DrugInfoText.text = "Drug Info Loaded Successfully.\n Select Drug for more Info.";
				statScript.InitializeSimCondStr();
				}
				else{
				DrugInfoText.text = "Drug Info failed to load.\n Check Internet Connection.";
				}
			}
			else{
				if (RetryConectionnum < 5)
				{
				DrugInfoText.text = "Error returning data. Retry in 3 seconds...";
				yield return new WaitForSeconds(2.5f);
				StartCoroutine(WaitForRequestDrugData(new WWW(www.url)));
				}
				else{
				RetryConectionnum = 0;
				print("WWW Error: "+www.error);
				DrugInfoText.text = "There was an issue returning data from our server. Please verify your internet connection, or try back later. We may be doing maintenance...";
				}
			}
		}
		else {
			if (RetryConectionnum < 5)
			{
			DrugInfoText.text = "Error returning data. Retry in 3 seconds...";
			yield return new WaitForSeconds(2.5f);
			StartCoroutine(WaitForRequestDrugData(new WWW(www.url)));
			}
			else{
			RetryConectionnum = 0;
			print("WWW Error: "+www.error);
			DrugInfoText.text = "There was an issue connecting to the database server online. Please verify your internet connection, or try back later. We may be doing maintenance...";
			}
		}    
	}

	private IEnumerator WaitForRequest (WWW www)
	{
		RetryConectionnum += 1;
		yield return www;
		if (www.error == null)
		{
			if (www.text != "")
			{	
				
				DrugInfoRow = www.text.Split("|"[0]);
        DrugID = DrugInfoRow[0];
				DrugName = DrugInfoRow[1];
				DrugDescription = DrugInfoRow[2];
				DrugDetails = DrugInfoRow[3];
				DrugDetails = DrugDetails.Replace("!","");
				statScript.DrugID = DrugID;

				DrugDoseInfo = DrugDetails.Split(", ".ToCharArray());
				string DrugDose = DrugDoseInfo[2];
				if(DrugDose.IndexOf("mg") > -1){
					DrugDose = "mg IV";
				}
				else if (DrugDose.IndexOf("ml") > -1)
				{
					DrugDose = "ml IV";
				}
				else if (DrugDose.IndexOf("mcg") > -1)
				{
					DrugDose = "mcg IV";
				}
				else if (DrugDose.IndexOf("puff") > -1)
				{
					DrugDose = "puff by nebuilzer";
				}
				DrugDoseText.GetComponent<Text>().text = DrugDose;
				DrugInfoText.text = "Drug Info Loaded Successfully.";
				DrugInfoText.text = DrugName + "\n" + DrugDescription;
				GameObject.Find("ButtonYesDrugUI").SetActive(true);
				DrugDoseDropDown.SetActive(true);
				DrugDoseDropDown.GetComponent<Dropdown>().ClearOptions();
				string strMin = DrugDoseInfo[3];
				string strMax = DrugDoseInfo[4];
				string strDose = strMin.Replace("!", "");
				strMax = strMax.Replace("!", "");
				float DoseMin = float.Parse(strDose);
				float DoseMax = float.Parse(strMax);
				string min = "";
				if(strDose.IndexOf(".") > -1){
				min = "0.0";
				}
				else{
				min = "0";
				}
				List<string> unitStrings = new List<string>{min}; 
				for(;DoseMin <= DoseMax;DoseMin = DoseMin+float.Parse(strDose))
				{
					string temp = DoseMin.ToString();
					if(temp.IndexOf(".") > -1){
						temp = DoseMin.ToString("0.00");
					}
					unitStrings.Add(""+temp); 
				}
				DrugDoseDropDown.GetComponent<Dropdown>().AddOptions(unitStrings);

			}
			else{
				if (RetryConectionnum < 5)
				{
				DrugInfoText.text = "Error returning data. Retry in 3 seconds...";
				yield return new WaitForSeconds(2.5f);
				StartCoroutine(WaitForRequest(new WWW(www.url)));
				}
				else{
				RetryConectionnum = 0;
				print("WWW Error: "+www.error);
				DrugInfoText.text = "There was an issue returning data from our server. Please verify your internet connection, or try back later. We may be doing maintenance...";
				}
			}
		}
		else {
			if (RetryConectionnum < 5)
			{
			DrugInfoText.text = "Error connecting to the server. Retry in 3 seconds...";
			yield return new WaitForSeconds(2.5f);
			StartCoroutine(WaitForRequest(new WWW(www.url)));
			}
			else{
			RetryConectionnum = 0;
			print("WWW Error: "+www.error);
			DrugInfoText.text = "There was an issue connecting to the database server online. Please verify your internet connection, or try back later. We may be doing maintenance...";
			}
		}    
	}
    //user drug admin
    public class UserDrugAdmin 
		{		
			public int Id;
			public float BolusAmount;
			public float BolusLevel;
			public bool BolusFlag;
			public float BolusTime;
			public string BolusUnit;
            public float EffectMagnitude;
			public float BolusE100;
			public int drugTime;
			public string drugEffect;
			public int drugT;
			public string drugName;
            public UserDrugAdmin(int id, float bolusamount, float boluslevel, bool bolusflag, float bolustime, string bolusunit, float effectmagnitude, float boluse100, int drugtime, string drugeffect, int drugt, string drugname)
			{
				this.Id = id; 
				this.BolusAmount = bolusamount; 
				this.BolusLevel = boluslevel; 
				this.BolusFlag = bolusflag; 
				this.BolusTime = bolustime; 
				this.BolusUnit = bolusunit; 
				this.EffectMagnitude = effectmagnitude;
				this.BolusE100 = boluse100;
				this.drugTime = drugtime;
				this.drugEffect = drugeffect;
				this.drugT = drugt;
				this.drugName = drugname;
				
			}
		}
	

	private class DrugAdminNew
	{
		// Class property declarations
		public float m_BolusAmount;
		public float m_BolusLevel;
		public bool m_BolusFlag;
		public int m_BolusTime;
		public float m_InfusionRate;
		public bool m_InfusionFlag;
		
		public void DrugAdmin(float tmpBolusAmount, float tmpBolusLevel, bool tmpBolusFlag, int tmpBolusTime, float tmpInfusionRate, bool tmpInfusionFlag)
		{
			this.m_BolusAmount = tmpBolusAmount; 
			this.m_BolusLevel = tmpBolusLevel; 
			this.m_BolusFlag = tmpBolusFlag; 
			this.m_BolusTime = tmpBolusTime;
			this.m_InfusionRate = tmpInfusionRate;
			this.m_InfusionFlag = tmpInfusionFlag;
		}
		
		public float BolusAmount
		{
			get { return m_BolusAmount;}
			set { m_BolusAmount = 0; }
		}
		
		public bool BolusFlag
		{
			get { return m_BolusFlag;}
			set { m_BolusFlag = false; }
		}
		
		public float BolusLevel
		{
			get { return m_BolusLevel;}
			set { m_BolusLevel = 0; }
		}
		
		public int BolusTime
		{
			get { return m_BolusTime;}
			set { m_BolusTime = 0; }
		}
		
		public float InfusionRate
		{
			get { return m_InfusionRate;}
			set { m_InfusionRate = 0; }
		}

		public bool InfusionFlag
		{
			get { return m_InfusionFlag;}
			set { m_InfusionFlag = false; }
		}
	}
}
