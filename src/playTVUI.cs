/*
 * Pressing this object sets the shared MobileOn flag and calls StatHolderScript.PlayPauseVideo;
 * releasing it clears MobileOn.
 */
using UnityEngine;

public class playTVUI : MonoBehaviour
{
    private StatHolderScript statScript;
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
        print("Play Click Down");
        statScript.MobileOn = true;
        statScript.PlayPauseVideo();
    }
    void OnMouseUp()
    {
        print("Play Click Up");
        statScript.MobileOn = false;
    }
}
