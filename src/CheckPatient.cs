/*
 * Lets a click or touch on the patient call ThumbsUp on StatHolderScript while controls are
 * enabled and the current state is one of a few early states. The state is read as a name from
 * StateName indexed by CurrentState, so CurrentState must be a valid index into that list.
 */
using UnityEngine;

public class CheckPatient : MonoBehaviour
{
    StatHolderScript statScript;

    // Use this for initialization
    void Start()
    {
        statScript = GameObject.Find("GameScript").GetComponent<StatHolderScript>();
    }

    // Update is called once per frame
    void Update()
    {

    }

    public void CheckIfPatientOK()
    {

    }

    /// <summary>
    /// Unlike OnMouseDown, this path also requires GameUINew to be hidden and does not accept the
    /// PREO2 state.
    /// </summary>
    void OnTouchDown(Touch eventData)
    {
        print("***********************************Hello Patient, How Are Your?" + statScript.StateName[statScript.CurrentState]);
        if (!statScript.DisableControls && !statScript.GameUINew.activeSelf)
        {
            if (statScript.StateName[statScript.CurrentState] == "INITIAL" || statScript.StateName[statScript.CurrentState] == "IVACCESS" || statScript.StateName[statScript.CurrentState] == "SED1")
            {
                statScript.ThumbsUp();
            }
        }
    }

    void OnMouseDown()
    {
        print("***********************************Hello Patient, How Are Your?" + statScript.StateName[statScript.CurrentState]);
        if (!statScript.DisableControls)
        {
            if (statScript.StateName[statScript.CurrentState] == "INITIAL" || statScript.StateName[statScript.CurrentState] == "IVACCESS" || statScript.StateName[statScript.CurrentState] == "PREO2" || statScript.StateName[statScript.CurrentState] == "SED1")
            {
                statScript.ThumbsUp();
            }
        }
    }
}
