using UnityEngine;

public class KeepMenuOnScreen : MonoBehaviour
{
   
    public GameObject ClipBoard;
    // Start is called before the first frame update
    void Start()
    {
        KeepFullyOnScreen();
    }

    // Update is called once per frame
    void Update()
    {
    }
    void KeepFullyOnScreen()
    {
        // The screen size is read into a local that nothing uses.
        var size = new Vector2(Screen.width, Screen.height);
    }
    
}
