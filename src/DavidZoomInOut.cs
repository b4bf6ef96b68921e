/*
 * Drives a camera's zoom and pan. Update turns two-finger pinches and the scroll wheel into
 * field-of-view changes clamped between zoomOutMin and zoomOutMax. LateUpdate lets a held mouse
 * button drag the camera once it is zoomed in. Both are skipped while the shared GameUI is active
 * or disablezoom is set. Zooming fully out snaps the camera back to the position captured in
 * Start.
 */
using UnityEngine;
using UnityEngine.UI;

public class DavidZoomInOut : MonoBehaviour
{
    StatHolderScript statScript;
    Vector3 touchStart;
    public float zoomOutMin = 20;
    public float zoomOutMax = 74;
    public float incspeed = 5;
    public Vector3 defaultUiCamerpos;
    public float dragSpeed = 2;
    private Vector3 dragOrigin;
    public bool cameraDragging = true;

    public float outerLeft = 722;
    public float outerRight = 1542;
    public float outerTop = 810;
    public float outerBottom = 420;

    void Start()
    {
        statScript = GameObject.Find("GameScript").GetComponent<StatHolderScript>();
        // The home position that zoom restores on reaching zoomOutMax.
        defaultUiCamerpos = this.transform.position;
        GetComponent<Camera>().fieldOfView = zoomOutMax;
        dragSpeed = 7;
    }

    /// <summary>
    /// Resets only the field of view, leaving the panned position as it is, unlike zoom.
    /// </summary>
    public void RestView(){
        GetComponent<Camera>().fieldOfView = zoomOutMax;
    }

    // Update is called once per frame
    void Update()
    {
        if (!statScript.GameUI.activeSelf)
        { 
            if (!statScript.disablezoom)
            {
                //Zoom scroll.
                if (Input.touchCount == 2)
                {
                    Touch touchZero = Input.GetTouch(0);
                    Touch touchOne = Input.GetTouch(1);

                    // Subtracting this frame's delta gives each finger's previous position, so the
                    // change in their distance measures the pinch.
                    Vector2 touchZeroPrevPos = touchZero.position - touchZero.deltaPosition;
                    Vector2 touchOnePrevPos = touchOne.position - touchOne.deltaPosition;

                    float prevMagnitude = (touchZeroPrevPos - touchOnePrevPos).magnitude;
                    float currentMagnitude = (touchZero.position - touchOne.position).magnitude;

                    // Spreading the fingers from 200 to 250 pixels apart gives 50 × 0.08 = 4,
                    // which zoom subtracts for a view 4 degrees narrower.
                    float difference = currentMagnitude - prevMagnitude;
                    //start zoom
                    zoom(difference * 0.08f);
                }
                // A scroll value of 0.1 with incspeed 5 changes the field of view by 0.5 degrees.
                if (Input.GetAxis("Mouse ScrollWheel") != 0 && statScript.disablezoom == false)
                {
                    zoom(Input.GetAxis("Mouse ScrollWheel") * incspeed);
                }
            }
        }
    }
    void LateUpdate()
    {
        // Edge panning runs only when zoomed in more than 4 degrees past zoomOutMax; with the
        // default 74 that means below 70.
        if(GetComponent<Camera>().fieldOfView < zoomOutMax - 4)
        {
            if (!statScript.GameUI.activeSelf && Input.touchCount != 2)
            {
            if (statScript.disablezoom == false)
            {
                
                Vector2 pos = new Vector2(Input.mousePosition.x, Input.mousePosition.y);

                // Bands 20% of the screen size; on a 1920-wide screen leftedge is 384 and
                // rightedge 1536.
                float leftedge = Screen.width * .2f;
                float rightedge = Screen.width - (Screen.width * .2f);
                float topedge = Screen.height * .2f;
                float bottomedge = Screen.height - (Screen.height * .2f);


                //Calculate Drag
                if (pos.x < leftedge || pos.y < topedge)
                {
                    cameraDragging = true;
                }
                else if (pos.x > rightedge || pos.y > bottomedge)
                {
                    cameraDragging = true;
                }

                if (cameraDragging) {
                    if (Input.GetMouseButtonDown(0))
                    {
                        // The press frame records the start point and returns, so movement is
                        // measured from where the button went down.
                        dragOrigin = Input.mousePosition;
                        return;
                    }


                    if (!Input.GetMouseButton(0)) return;


                    // Viewport units make the pan independent of resolution; because dragOrigin
                    // stays fixed, holding the mouse away from it keeps moving the camera every
                    // frame.
                    Vector3 pos2 = GetComponent<Camera>().ScreenToViewportPoint(Input.mousePosition - dragOrigin);

                    // Negated so the camera moves opposite the mouse: 10% right of the origin
                    // gives -0.1 × 7 = -0.7 per frame.
                    Vector3 bufferx = new Vector3(-pos2.x * dragSpeed, 0, 0);
                    if (bufferx.x > 0)
                    {
                        // Bounds are checked before the step, so one step can pass outerRight by
                        // up to its size.
                        if (transform.position.x < outerRight)
                        {
                            transform.Translate(bufferx, Space.World);
                        }
                    }
                    else if (bufferx.x < 0)
                    {
                        if (transform.position.x > outerLeft)
                        {
                            transform.Translate(bufferx, Space.World);
                        }
                    }

                    Vector3 buffery = new Vector3(0, -pos2.y * dragSpeed, 0);
                    if (buffery.y > 0)
                    {
                        if (transform.position.y < outerTop)
                        {
                            transform.Translate(buffery, Space.World);
                            return;
                        }

                    }
                    else if (buffery.y < 0)
                    {
                        // Downward movement is allowed only above outerBottom, while upward
                        // movement is allowed only below outerTop.
                        if (transform.position.y > outerBottom)
                        {
                            transform.Translate(buffery, Space.World);
                        }
                    }
                }
            }
        }
    }
}
        void zoom(float increment)
    {
        // Starting at 72 with increment -5, 77 is clamped to 74.
        GetComponent<Camera>().fieldOfView = Mathf.Clamp(GetComponent<Camera>().fieldOfView - increment, zoomOutMin, zoomOutMax);
        // Exact comparison holds because Clamp returns zoomOutMax itself at the limit.
        if(GetComponent<Camera>().fieldOfView == zoomOutMax){
            transform.position = defaultUiCamerpos;
        }

    }
}
