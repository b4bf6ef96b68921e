using UnityEngine;

/// <summary>
/// Toggles the clicked item between falling off the table and being put back.
/// </summary>
public class knockofftable : MonoBehaviour
{
    // Start is called before the first frame update
    public bool felloff;
    void Start()
    {
        felloff = false;
    }

    // Update is called once per frame
    void Update()
    {

    }
    void OnMouseDown()
    {
        print("On Mouse Down Stapler");
        // felloff follows the last trigger sent, so clicks alternate between Fall and Pickup then
        // Normal.
        if(felloff == true)
        {
            felloff = false;
            GetComponent<Animator>().SetTrigger("Pickup");
            // Both triggers are set in the same click, so the animator has to move through Pickup
            // into Normal.
            GetComponent<Animator>().SetTrigger("Normal");
        }
        else
        {
            felloff = true;
            GetComponent<Animator>().SetTrigger("Fall");
        }
    }
}
