/*
 * Types a fixed message into the TextMesh one character at a time, one every 0.05 s of level time,
 * and plays the typing clip on each character until the whole text is shown.
 */
using UnityEngine;

public class MissionCompleteScript : MonoBehaviour {
	
	TextMesh text;
	string missionText = string.Empty;
	float speed = 0.05f;
	int fontOffset = 0;
	Camera camera;
	float currentTime = 0;
	
	
 
	public AudioClip audio_typing;
	
	
	
	// Use this for initialization
	void Start () {
		
		missionText = "You have done a good job. Your next assignment will be brief to you later \n\n Good Luck";
		text = transform.GetComponent<TextMesh>();
		text.text = string.Empty;
 	}
	
	// Update is called once per frame
	void Update () {
		
		// currentTime holds the next due time, and at most one character is added per frame, so a
		// low frame rate slows the typing.
		if(currentTime < Time.timeSinceLevelLoad  )
		{
			currentTime = Time.timeSinceLevelLoad + speed;
			
			if(fontOffset < missionText.Length)
			{ 
				
				text.text  +=  missionText[fontOffset];
				audio.PlayOneShot(audio_typing);
				fontOffset++;
				
			}
			
			
		}
		
	}
}
