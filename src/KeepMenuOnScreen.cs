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
        var size = new Vector2(Screen.width, Screen.height);
        ClipBoard.transform.position = new Vector3(Mathf.Clamp(ClipBoard.transform.position.x, 0f, size.x), Mathf.Clamp(ClipBoard.transform.position.y, 0f, size.y), ClipBoard.transform.position.z);
    }
    
}
