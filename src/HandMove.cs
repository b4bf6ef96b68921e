using UnityEngine;

/// <summary>
/// Makes this object follow the mouse pointer in world space.
/// </summary>
public class HandMove : MonoBehaviour
{
    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        Vector3 mousePos = Input.mousePosition;
        // z is the distance from the camera used by ScreenToWorldPoint, so the object stays 0.4
        // units in front of the camera.
        mousePos.z = 0.4f; // distance from camera
        // A 10 pixel offset up and to the right keeps the object from sitting directly under the
        // cursor.
        mousePos.x = mousePos.x + 10;
        mousePos.y = mousePos.y + 10;
        transform.position = Camera.main.ScreenToWorldPoint(mousePos);
    }
}
