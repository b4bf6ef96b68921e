using UnityEngine;

public class StartMonitor : MonoBehaviour {

    // Use this for initialization
    private StatHolderScript statScript;
    /// <summary>
    /// Needs an object named "GameScript" carrying StatHolderScript, or lookup fails.
    /// </summary>
    void Start () {
        statScript = GameObject.Find("GameScript").GetComponent<StatHolderScript>();
    }
    
    // Update is called once per frame
    void Update () {
    
    }

    void OnMouseDown() {
        statScript.HideMonitorUI(true);
    }

}
