/*
 * A press hides the shared main logo, sets MobileOn and, when a URL is set, restarts the video;
 * release clears MobileOn.
 */
using UnityEngine;
using UnityEngine.Video;
public class DavidReplayButton : MonoBehaviour
{
    StatHolderScript statScript;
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
            statScript.MainLogo.SetActive(false);
            statScript.MobileOn = true;
        if (statScript.videoPlayer.GetComponent<VideoPlayer>().url != "")
        {
            // Stopping first makes Play start over from the beginning.
            statScript.videoPlayer.GetComponent<VideoPlayer>().Stop();
            statScript.videoPlayer.GetComponent<VideoPlayer>().Play();
        }
    }


    void OnMouseUp()
    {
            statScript.MobileOn = false;
    }

}
