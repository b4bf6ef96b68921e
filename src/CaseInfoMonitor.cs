using UnityEngine;

public class CaseInfoMonitor : MonoBehaviour
{
    public GameObject CaseMenuInfo;

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    void OnMouseDown()
    {
        // Only objects with one of these two names open the case info menu.
        if (name == "CaseInfoMonitor" || name == "CaseMonitor")
            CaseMenuInfo.SetActive(true);
    }
}
