/*
 * Pressing on the object named FullScreenTV, while controls are enabled, sets the shared stats
 * holder's MobileOn flag and shows the TV UI; releasing clears the flag.
 */
using UnityEngine;

public class ShowTVUI : MonoBehaviour {

    // Use this for initialization
    private StatHolderScript statScript;
    void Start () {
        statScript = GameObject.Find("GameScript").GetComponent<StatHolderScript>();
    }
    
    // Update is called once per frame
    void Update () {
    
    }

    void OnMouseDown() {
        print("TV Click Down");
        if (gameObject.name == "FullScreenTV" && statScript.DisableControls == false){
            statScript.MobileOn = true;
            statScript.ShowTVUI(true);

        }
    }


    void OnMouseUp() {
        print("TV Click Up");
        // MobileOn is cleared on release even when the press was ignored because controls were
        // disabled.
        if (gameObject.name == "FullScreenTV"){
            statScript.MobileOn = false;
        }
    }

}
