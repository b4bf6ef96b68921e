using UnityEngine;

public class OpenSideDoors : MonoBehaviour
{
    // Start is called before the first frame update
    public bool opennow;
    void Start()
    {
        opennow = false;
    }

    // Update is called once per frame
    void Update()
    {

    }
    /// <summary>
    /// opennow follows the last trigger sent, so clicks alternate between Open and Close.
    /// </summary>
    void OnMouseDown()
    {
        print("On Mouse Down Door");
        if(opennow == true)
        {
            opennow = false;
            GetComponent<Animator>().SetTrigger("Close");
        }
        else
        {
            opennow = true;
            GetComponent<Animator>().SetTrigger("Open");
        }
    }
}
