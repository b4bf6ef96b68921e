using UnityEngine;

/// <summary>
/// Drives the MobileOn flag rather than a click handler, so several listeners can see the same
/// press.
/// </summary>
public class MenuClicked : MonoBehaviour
{
    //This script si attached to the MenuCLip and changes the MobileClick flag.
    //This is used insted of on/clicked as multiple actions might claim the click event. (Like Ekg and carepad and record)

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
      print("Menu Click Down");
      // MobileOn stays true from mouse down until mouse up.
      statScript.MobileOn = true;
    }
    void OnMouseUp()
    {
      print("Menu Click Up");
      // If the mouse is released over some other object, OnMouseUp does not fire here and MobileOn
      // stays true.
      statScript.MobileOn = false;
    }
}
