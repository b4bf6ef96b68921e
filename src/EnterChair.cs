/*
 * Clicking this object while the nurse is active swaps to the main player: it gets a fixed pose,
 * the camera moves close, the nurse hides and the menu opens, all through the StatHolderScript
 * that Start finds by name.
 */
using UnityEngine;

public class EnterChair : MonoBehaviour
{
    // Start is called before the first frame update
    private StatHolderScript statScript;
    public GameObject MainPlayer;

    void Start()
    {
        statScript = GameObject.Find("GameScript").GetComponent<StatHolderScript>();
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnMouseUp()
    {
        if (statScript.MainPlayerNurse.activeSelf)
        {
            //Swap Characters
            statScript.MainPlayer.transform.position = new Vector3(129.51f, 51.54f, 2.55f);
            // Rotate adds to the current facing; hiding the nurse below makes this turn run once
            // per nurse activation.
            statScript.MainPlayer.transform.Rotate(0f, 53.31f, 0f, Space.Self);
            statScript.MainCamera.GetComponent<Gaia.CameraController>().distance = 1f;
            statScript.MainCamera.GetComponent<Gaia.CameraController>().targetHeight = 6f;
            statScript.MainCamera.GetComponent<Gaia.CameraController>().Start();
            statScript.MainPlayerNurse.SetActive(false);
            statScript.ShowMenu(true);
        }
    }
}
