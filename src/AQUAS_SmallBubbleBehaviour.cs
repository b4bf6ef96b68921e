using System;
using UnityEngine;

public class AQUAS_SmallBubbleBehaviour : MonoBehaviour
{

    public float averageUpdrift;                                                //average upwards drift speed
    private float updriftFactor;                                                //random factor to add on base drift
    public float waterLevel;                                                    //position of water surface
    public GameObject mainCamera;                                               //main camera object to track if it swim outside water

    // Use this for initialization
    void Start()
    {
        // The offset lies within ±75% of the base drift, so the speed stays between 25% and 175%
        // of averageUpdrift; for example, 2 gives 0.5 to 3.5.
        updriftFactor = UnityEngine.Random.Range(-averageUpdrift * 0.75f, averageUpdrift * 0.75f);             //generate a random value using the base value
    }

    // Update is called once per frame
    void Update()
    {
        transform.Translate(UnityEngine.Vector3.up * Time.deltaTime * (averageUpdrift + updriftFactor));        //keep moving up
        // The bubble is removed when either the camera or the bubble itself is above the surface.
        if (mainCamera.transform.position.y > waterLevel || transform.position.y > waterLevel)                  //after bubble or camer surface above water
        {
            Destroy(gameObject);                                                                                // destroy if above water
        }
    }
}
