using UnityEngine;
using UnityEngine.EventSystems;

/// <summary>
/// Blocks scene controls for every frame in which the pointer is over a UI element.
/// </summary>
public class GamePadScript : MonoBehaviour
{
    private StatHolderScript statScript;
    // Start is called before the first frame update
    void Start()
    {
        statScript = GameObject.Find("GameScript").GetComponent<StatHolderScript>();
    }

    // Update is called once per frame
    void Update()
    {
        // This is worked out again each frame, so the flag clears as soon as the pointer leaves
        // the UI.
        if (UnityEngine.EventSystems.EventSystem.current.IsPointerOverGameObject()) {
            statScript.DisableControls = true;
        } else {
           statScript.DisableControls = false;
          }
    }
}
