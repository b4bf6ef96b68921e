/*
 * Switches the on-screen controls between two layouts once a case is running, judged by
 * StatHolderScript.timer being above zero. Update calls UpdateIcons on the first frame the timer
 * is positive, and the started flag keeps it from repeating; UpdateIcons can also be called
 * directly. In Portrait mode the tool table and care icons are shown in a row along the bottom and
 * the case menu is hidden; in any other mode the case menu is shown, the icons are hidden, and
 * SedationCaseSelect opens the patient view.
 */
using UnityEngine;


public class GameUIScript : MonoBehaviour
{
    private StatHolderScript statScript;
    private SedationCaseSelect statCase;
    private float screenWidth;
    private string orientacionSystem;
    public GameObject CaseInfoUI;
    public GameObject EKGUI;
    public GameObject IVUI;
    public GameObject OxygenUI;
    public GameObject MenuUI;
    public GameObject TimeOutUI;
    public GameObject DrugsUI;
    public GameObject ProcedureUI;
    public GameObject CPRUI;
    public GameObject OnScreenCaseMenu;
    public GameObject ToolTable;
    /// <summary>
    /// Public, so setting it back to false makes Update lay out the icons again on the next frame
    /// with a positive timer.
    /// </summary>
    public bool started = false;

    // Start is called before the first frame update
    void Awake()
    {
        print("******** Set Screen Size....");
        // Awake runs before Start on objects loaded with the scene, so a caller of UpdateIcons
        // from its own Start finds both references set.
        statScript = GameObject.Find("GameScript").GetComponent<StatHolderScript>();
        statCase = GameObject.Find("SedationCaseSelect").GetComponent<SedationCaseSelect>();
    }

    // Update is called once per frame
    void Update()
    {
        if (statScript.timer > 0f)
        {
            if(started == false)
            {
                started = true;
                UpdateIcons();
            }
        }
    }

    public void UpdateIcons()
    {
        print("Update Icons");
        // Does nothing before the case timer starts, so an early call leaves the current layout as
        // it is.
        if (statScript.timer > 0f)
        {
            print("Screen Icons " + statScript.orientacionSystem);
            // Compared as an exact string, so any value other than "Portrait" takes the case-menu
            // layout.
            if (statScript.orientacionSystem == "Portrait")
            {
                if (statScript.timer > 0f)
                {
                    ToolTable.SetActive(true);
                    OnScreenCaseMenu.SetActive(false);
                    EKGUI.SetActive(true);
                    IVUI.SetActive(true);
                    OxygenUI.SetActive(true);
                    TimeOutUI.SetActive(true);
                    DrugsUI.SetActive(true);
                    ProcedureUI.SetActive(true);
                    CPRUI.SetActive(true);
                    CaseInfoUI.SetActive(true);
                    // The icons form one row along the bottom, x running from -180 to 180 in steps
                    // of 40 to 50; MenuUI is placed here but its active state is left unchanged.
                    CaseInfoUI.GetComponent<RectTransform>().transform.localPosition = new Vector3(-180f, -434f, 0f);
                    EKGUI.GetComponent<RectTransform>().transform.localPosition = new Vector3(-130f, -434f, 0f);
                    IVUI.GetComponent<RectTransform>().transform.localPosition = new Vector3(-80f, -429f, 0f);
                    OxygenUI.GetComponent<RectTransform>().transform.localPosition = new Vector3(-40f, -429f, 0f);
                    MenuUI.GetComponent<RectTransform>().transform.localPosition = new Vector3(0f, -429f, 0f);
                    TimeOutUI.GetComponent<RectTransform>().transform.localPosition = new Vector3(50f, -429f, 0f);
                    DrugsUI.GetComponent<RectTransform>().transform.localPosition = new Vector3(90f, -429f, 0f);
                    ProcedureUI.GetComponent<RectTransform>().transform.localPosition = new Vector3(130f, -429f, 0f);
                    CPRUI.GetComponent<RectTransform>().transform.localPosition = new Vector3(180f, -429f, 0f);
                    // All nine positioned elements get a scale of 0.8.
                    CaseInfoUI.GetComponent<RectTransform>().transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    EKGUI.GetComponent<RectTransform>().transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    IVUI.GetComponent<RectTransform>().transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    OxygenUI.GetComponent<RectTransform>().transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    MenuUI.GetComponent<RectTransform>().transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    TimeOutUI.GetComponent<RectTransform>().transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    DrugsUI.GetComponent<RectTransform>().transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    ProcedureUI.GetComponent<RectTransform>().transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                    CPRUI.GetComponent<RectTransform>().transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
                }
                // Written only in the Portrait branch; the other branch logs NewCaseMenu:True
                // without writing the flag.
                statScript.NewCaseMenu = false;
                print("NewCaseMenu:False");
            }
            else
            {

                print("NewCaseMenu:True");
                if (statScript.timer > 0f)
                {
                    print("Open GameUINew");
                    OnScreenCaseMenu.SetActive(true);
                    ToolTable.SetActive(false);
                    EKGUI.SetActive(false);
                    IVUI.SetActive(false);
                    OxygenUI.SetActive(false);
                    TimeOutUI.SetActive(false);
                    DrugsUI.SetActive(false);
                    ProcedureUI.SetActive(false);
                    CPRUI.SetActive(false);
                    CaseInfoUI.SetActive(false);
                    // Opens the patient view through the SedationCaseSelect found by name in
                    // Awake.
                    statCase.ViewPatient("Patient");
                }
            }
        }
    }
}
