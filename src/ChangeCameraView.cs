/*
 * Switches the active viewpoint when the user clicks a character object. The clicked object's name
 * picks the target view, and a switch happens only when the selection and case info menus are both
 * hidden and a different view is active. SurgeonA and SurgeonB are handled by toggling the view
 * objects here, while SurgeonD and Patient hand the work to StatHolderScript.
 */
using UnityEngine;

public class ChangeCameraView : MonoBehaviour
{
    public GameObject SurgeonD;
    public GameObject SurgeonA;
    public GameObject SurgeonB;
    public GameObject MainCamera;
    public GameObject Patient;
    public GameObject FPSController;
    public GameObject SelectCase;
    public GameObject CaseInfoMenu;
    StatHolderScript statScript;

    // Use this for initialization
    void Start()
    {
        // GameObject.Find returns only active objects, so the GameScript and FPSController objects
        // must be active at start; the FPSController set in the Inspector is replaced by this
        // lookup.
        statScript = GameObject.Find("GameScript").GetComponent<StatHolderScript>();
        FPSController = GameObject.Find("FPSController");
    }

    // Update is called once per frame
    void Update()
    {
    }

    public void ActivateSurgeonD()
    {
        statScript.HideMonitorUI(true);
    }

    public void ActivateSurgeonA()
    {
        FPSController.SetActive(false);
        SurgeonD.SetActive(false);
        Patient.SetActive(false);
        SurgeonA.SetActive(true);
    }
    public void ActivateSurgeonB()
    {
        SurgeonD.SetActive(false);
        SurgeonA.SetActive(false);
        Patient.SetActive(false);
        FPSController.SetActive(true);
    }
    public void ActivatePatient()
    {
        statScript.HideDrugUI(true);
    }

    void OnMouseDown()
    {
        if (!SelectCase.activeSelf && !CaseInfoMenu.activeSelf)
        {
            // SurgeonD switches whenever it is clicked; Anesthesia does the same, but only while
            // the FPS, SurgeonA or Patient view is active.
            if (name == "SurgeonD" || (name == "Anesthesia" && (FPSController.activeSelf || SurgeonA.activeSelf || Patient.activeSelf)))         //hide Dmonitor if camera is not from desktop
            {
                print("Change Character");
                ActivateSurgeonD();
            }
            if (name == "SurgeonA")
            {
                if (FPSController.activeSelf || SurgeonD.activeSelf || Patient.activeSelf)
                {
                    print("Change Character");
                    ActivateSurgeonA();
                }
            }
            if (name == "SurgeonB")
            {
                // Example: clicking SurgeonB while SurgeonA is active turns off SurgeonD, SurgeonA
                // and Patient and turns the FPS controller on.
                if (SurgeonA.activeSelf || SurgeonD.activeSelf || Patient.activeSelf)
                {
                    print("Change Character");
                    ActivateSurgeonB();
                }
            }
            if (name == "Patient")
            {
                if (SurgeonA.activeSelf || SurgeonD.activeSelf || FPSController.activeSelf)
                {
                    print("Change Character");
                    ActivatePatient();
                }
            }
        }
    }
}
