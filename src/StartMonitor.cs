using UnityEngine;

public class StartMonitor : MonoBehaviour {

    // Use this for initialization
    private StatHolderScript statScript;
    /// <summary>
    /// Needs an object named "GameScript" carrying StatHolderScript, or lookup fails.
    /// </summary>
    void Start () {
        GameObject _gameScript = GameObject.Find("GameScript");
        statScript = _gameScript.GetComponent<StatHolderScript>();
    }
    
    // Update is called once per frame
    void Update () {
    
    }

    /// <summary>
    /// Clicks on the monitor are deliberately ignored; the script only looks up the stat holder.
    /// </summary>
    void OnMouseDown() {

    }

}
