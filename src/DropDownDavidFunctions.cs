/*
 * On creation, disables zoom through the shared StatHolderScript, hides the checkmark and label of
 * a fixed descendant item, shows its Item Close child if present, and adds 50 to this object's
 * height. On disable, zoom returns only while the drug info menu and case type selector are both
 * inactive.
 */
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class DropDownDavidFunctions : MonoBehaviour
{
    StatHolderScript statScript;

    void Start()
    {

        statScript = GameObject.Find("GameScript").GetComponent<StatHolderScript>();

        print("DropBox Opened");
        statScript.disablezoom = true;
        Transform dropDownList = transform.GetChild(0).GetChild(0).GetChild(1);
        GameObject dropItem = dropDownList.gameObject;
        dropItem.transform.Find("Item Checkmark").gameObject.SetActive(false);
        dropItem.transform.Find("Item Label").gameObject.SetActive(false);
        if(dropItem && dropItem.transform.Find("Item Close")){
            dropItem.transform.Find("Item Close").gameObject.SetActive(true);
        }


        gameObject.GetComponent<RectTransform>().sizeDelta = new Vector2(gameObject.GetComponent<RectTransform>().sizeDelta.x, gameObject.GetComponent<RectTransform>().sizeDelta.y + 50);
    }

    void Update()
    {

    }


    void OnDisable()
    {
        // Looked up again so the reference is set even if Start never ran.
        statScript = GameObject.Find("GameScript").GetComponent<StatHolderScript>();
        if(statScript.DrugInfoMenu.activeSelf == false && statScript.SelectCaseTypeUI.activeSelf == false)
        {
            statScript.disablezoom = false;
        }
    }

}
