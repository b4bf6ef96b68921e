/*
 * Holds StatHolderScript's MobileOn flag true while the mouse button is held on an object named
 * ConferenceTV, and sets it false on release.
 */
using UnityEngine;

public class ClickTV : MonoBehaviour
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
    void OnMouseDown()
    {
        if (gameObject.name == "ConferenceTV")
        {
            print("ConferenceTV Mouse Down");
            statScript.MobileOn = true;
        }
    }

    /// <summary>
    /// Unity calls this on release even if the pointer has left the collider, so the flag is still
    /// cleared.
    /// </summary>
    void OnMouseUp()
    {
        if (gameObject.name == "ConferenceTV")
        {
            print("ConferenceTV Mouse Down");
            statScript.MobileOn = false;
        }
    }
}
