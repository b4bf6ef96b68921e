/*
 * When an object named ThirdPersonController enters this trigger, PauseVideo starts the shared
 * StatHolderScript's PauseTV coroutine on this component, so deactivating this GameObject stops
 * that coroutine.
 */
using UnityEngine;


public class EnterEvalRoom : MonoBehaviour
{

    private StatHolderScript statScript;
    private void Start()
    {
        statScript = GameObject.Find("GameScript").GetComponent<StatHolderScript>();
    }

    private void Update()
    {

    }
    public void PauseVideo()
    {
        print("Pause TV");
        StartCoroutine(statScript.PauseTV());
    }

    private void OnTriggerEnter(Collider collider)
    {
        if (collider.gameObject.name == "ThirdPersonController")
        {
            print(collider.gameObject.name);
            PauseVideo();
        }
    }
}
