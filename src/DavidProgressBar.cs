/*
 * Forwards mouse down, drag and up on this object to the shared StatHolderScript by object name,
 * setting MobileOn true while pressed and false on release.
 */
using UnityEngine;
using UnityEngine.Video;
public class DavidProgressBar : MonoBehaviour
{
    string LOG_FORMAT = "[ProgressCircle] {0}";

    StatHolderScript statScript;

    void Start()
    {
        statScript = GameObject.Find("GameScript").GetComponent<StatHolderScript>();
    }

    // Update is called once per frame
    void Update()
    {
        if(gameObject.name == "ProgressBar"){
            if(statScript.videoPlayer.GetComponent<VideoPlayer>().isPlaying == true){
                // Each playing frame, the RectTransform size is copied into the collider so clicks
                // cover the bar's current extent; the Vector2 converts with z set to zero.
                gameObject.GetComponent<BoxCollider>().size = gameObject.GetComponent<RectTransform>().sizeDelta;
            }
        }
    }


	void OnMouseDown()
    {
        statScript.MobileOn = true;
        statScript.OnProgressPressDown(gameObject.name);
    }

	void OnMouseUp()
    {
        statScript.MobileOn = false;
        statScript.OnProgressRelease(gameObject.name);
	}

    void OnMouseDrag()
    {
        statScript.MobileOn = true;
        statScript.OnProgressDrag(gameObject.name);
    }

}
