/*
 * Starts a timer of about one second whenever its ScrollRect is scrolled away from the bottom.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIScrollDetect : MonoBehaviour {

	private StatHolderScript statScript;
	public bool starttimer;
	public float ctime;
   void Start () {
	   statScript = GameObject.Find("GameScript").GetComponent<StatHolderScript>();
	   starttimer = false;
       // Needs a ScrollRect on the same object.
       gameObject.GetComponent<ScrollRect>().onValueChanged.AddListener(DetectScroll);
   }

   public void DetectScroll(Vector2 position){
	 // A normalized y of 0 is the bottom, so any scroll above it starts the timer; further scrolls
	 // while it runs do not restart the count.
	 if(position.y > 0){
	   starttimer = true;
	 }
  }
   // Update is called once per frame
   void Update () {
	 if(starttimer){
       ctime += Time.deltaTime;
	   // Once just over a second has passed, the timer stops and resets to zero.
	   if(ctime > 1.0f){
	     starttimer = false;
	     ctime = 0.0f;
	   }
	 }
   }
}
