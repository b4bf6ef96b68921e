/*
 * Clicking the object named OxygenTank opens the oxygen UI through the shared stats holder, found
 * in Start on the GameScript object.
 */
using UnityEngine;

public class StartOxygenScript : MonoBehaviour {

    // Use this for initialization
    private StatHolderScript statScript;
	void Start () {
        GameObject _gameScript = GameObject.Find("GameScript");
        statScript = _gameScript.GetComponent<StatHolderScript>();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnMouseDown() {
        print("Show Oxygen Menu");
        // Any one of these four panels being active blocks the oxygen menu, so it never opens over
        // them.
        if (gameObject.name == "OxygenTank" &&
            statScript.SelectCaseTypeUI.activeSelf == false &&
            statScript.SelectCaseUI.activeSelf == false &&
            statScript.LoginUI.activeSelf == false &&
            statScript.MenuUI.activeSelf == false) {
            print("Show Oxygen Menu");
            statScript.ShowOxygenUI (true);
        }
    }
}
