/*
 * Keeps StatHolderScript.DisableScrollControls true while a control on this object is held.
 * Pointer or mouse down and the click or drag methods set it, and pointer or mouse up and the
 * un-click methods clear it.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class UIButtonClick : MonoBehaviour, IPointerDownHandler, IPointerUpHandler {

	private StatHolderScript statScript;
   void Start () {
	   // Needs an object named "GameScript" carrying StatHolderScript, or the lookup throws.
	   statScript = GameObject.Find("GameScript").GetComponent<StatHolderScript>();
	   
   }
   
   public void DetectClick(){
	 print("****Click Detect");  
	 statScript.DisableScrollControls = true;
   }
   public void DragClick(){
	 print("****Drag Detect");  
	 statScript.DisableScrollControls = true;
   }
   public void DragUnClick(){
	 print("****Drag Un Detect");  
	 statScript.DisableScrollControls = false;
   }
   public void DetectUnClick(){
	 print("****UnClick Detect");  
	 statScript.DisableScrollControls = false;
   }
   
   // Update is called once per frame
   void  Update () {
   }

   /// <summary>
   /// Unity sends OnMouseDown and OnMouseUp only when this object has a collider.
   /// </summary>
   void OnMouseDown () {
	 print("Disable move");  
	 statScript.DisableScrollControls = true;
   }
   
   public void OnPointerDown (PointerEventData eventData) {
	 print("Disable move");  
	 statScript.DisableScrollControls = true;
   }

   public void OnPointerUp (PointerEventData eventData) {
	 print("Enable move");  
	 statScript.DisableScrollControls = false;
   }

   void OnMouseUp () {
	 print("Enable move");  
	 statScript.DisableScrollControls = false;
   }
}
