using UnityEngine;

/// <summary>
/// Every button of the game. A tap raises TouchDown_Click_Event with the button's object while the
/// button is on; Tagging carries its level or mission number.
/// </summary>
public class DialogButton : MonoBehaviour {
	public int Tagging;
	public Color normalColor = new Color(1, 1, 1, 1);
	public Color selectedColor = new Color(1, 0.8f, 0.2f, 1);
	
	public delegate void TouchDownHandler(GameObject sender);
	public event TouchDownHandler TouchDown_Click_Event;
	
	private bool isActive = true;
	
	void OnMouseDown(){
		if(isActive && TouchDown_Click_Event != null){
			TouchDown_Click_Event(gameObject);
		}
	}
	
	/// <summary>
	/// Turns the button's response on or off; the object itself stays as it is.
	/// </summary>
	public void SetActive(bool val){
		isActive = val;
	}
	
	public void Normal(){
		renderer.material.color = normalColor;
	}
	
	public void Selected(){
		renderer.material.color = selectedColor;
	}
}
