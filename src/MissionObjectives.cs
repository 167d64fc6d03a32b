/*
 * Types mission briefing strings one character at a time into a TextMesh, playing a typing click
 * for each character. Start fills helpTextArray for the current level, and Update then adds
 * characters while isStartUpdate is set. When a string is fully typed, Update clears isStartUpdate
 * and plays a camera transition picked by level, helpIndex and index. callback then restarts
 * typing at the string it is given. Next and Reset move or restore helpIndex, which decides which
 * indices trigger transitions.
 */
using System.Linq;
using UnityEngine;

public class MissionObjectives : MonoBehaviour {

	TextMesh text;
	int index;
	int fontOffset;
	/// <summary>
	/// Filled per level in Start, but its length is set elsewhere, so level 4 needs at least six
	/// slots for indices 0 to 5.
	/// </summary>
	public string[] helpTextArray;
	int helpIndex = 1;
	Camera camera;
	public GameObject objectiveText;
	/// <summary>
	/// Delay in seconds added to currentTime after each typed character.
	/// </summary>
	float speed;
	float currentTime;
	public bool isStartUpdate = false;
	FPS player;
	AudioClip audio_typing;
	
	void Start () {
		
		if (GameConstants.levelNo == 1) {
			this.helpTextArray [0] = "This city is infected with a deadly virus.\n";
			this.helpTextArray [1] = "ALERT..! Survivors are in danger from Zombies.\n\n" +
				"Mission: Save these Survivors before we quarantine the entire city.";
		} else if (GameConstants.levelNo == 2) {
	
			this.helpTextArray [0] = "We have reports of some civilians on the roof of this building.\n";
			this.helpTextArray [1] = "Mission: Save them before the zombies attack them. ";
			this.helpTextArray [2] = "Good Work Over There.";
		} else if (GameConstants.levelNo == 3) {
			this.helpTextArray [0] = "High Alert ! \nThe building is under attack of zombies.";
			this.helpTextArray [1] = "Mission: Rescue these survivors to save as many lives as we can.";
		} else if (GameConstants.levelNo == 4) {
			this.helpTextArray [0] = "Important ! Few Lab scientists are found alive.\n";
			this.helpTextArray [1] = "Mission: Save them as soon as possible " + "\n" +
				"             and report back to base";
			this.helpTextArray [2] = "You have done it nicely. Perfect!";
			this.helpTextArray [3] = "We trust you!";
			this.helpTextArray [4] = "Here are some zoologists who are important assets for us.";
			this.helpTextArray [5] = "Best of Luck";
		}
	
		audio_typing = (AudioClip)Resources.Load("Sound/typing_single", typeof(AudioClip));
		audio.clip=audio_typing;
		
		text = objectiveText.GetComponent<TextMesh>();
		camera= transform.GetComponent<Camera>();
		currentTime = Time.timeSinceLevelLoad;
		isStartUpdate = true;
		player = GameObject.Find(GameConstants.SelectedWeaponName).GetComponent<FPS>();
		GameConstants.isStartHeli=false;
	}
	
	public void Next(){
		helpIndex++;
	}
	
	/// <summary>
	/// Returns to the first phase and the first string; fontOffset and the shown text keep their
	/// values until callback clears them.
	/// </summary>
	public void Reset(){
		helpIndex=1;
		currentTime = Time.timeSinceLevelLoad;
		index=0;
	}
	
	void Update () {
		// currentTime holds the time of the next tick, and typing runs only while the game is live
		// and no transition is playing.
		if (!GameConstants.isGameOver && !GameConstants.isGamePaused && isStartUpdate && currentTime < Time.timeSinceLevelLoad) {
			currentTime = Time.timeSinceLevelLoad + speed;
			// Once fontOffset reaches the string length, no more text is added and the branch
			// below picks a transition instead.
			if (fontOffset < helpTextArray [index].Length) {
				text.text += helpTextArray [index] [fontOffset];
				audio.PlayOneShot(audio_typing);
				fontOffset++;
		
			} else {
			
			//level 4
			if(GameConstants.levelNo==4){
				// helpIndex pairs index values: phase 1 covers 0 and 1, phase 2 covers 2 and 3,
				// and phase 3 covers 4 and 5. Clearing isStartUpdate stops this branch from
				// restarting the clip on every frame.
				if (helpIndex == 1) {
						if (index == 0) {
							isStartUpdate = false;
							animation.clip = animation ["CameraTransition1"].clip;
							animation.Play ();
						}
						if (index == 1) {
							isStartUpdate = false;
							animation.clip = animation ["CameraTransition2"].clip;
							animation.Play ();
						}
					} else if (helpIndex == 2) {
						if (index == 2) {
							isStartUpdate = false;
							animation.clip = animation ["CameraTransition3"].clip;
							animation.Play ();
						}
						if (index == 3) {
							isStartUpdate = false;
							animation.clip = animation ["CameraTransition4"].clip;
							animation.Play ();
						}
					} else if (helpIndex == 3) {
						if (index == 4) {
							isStartUpdate = false;
							animation.clip = animation ["CameraTransition5"].clip;
							animation.Play ();
						}
						if (index == 5) {
							isStartUpdate = false;
							animation.clip = animation ["CameraTransition6"].clip;
							animation.Play ();
						}
					}
				
			}else if((GameConstants.levelNo==1)||(GameConstants.levelNo==2)||(GameConstants.levelNo==3)){
					// Levels 1 to 3 only have transitions in the first phase, for indices 0 and 1.
					if(helpIndex==1){
						if (index == 0) {
							isStartUpdate = false;
							animation.clip = animation ["Level1_CameraTransition1"].clip;
							animation.Play ();
						}
						if (index == 1) {
							isStartUpdate = false;
							animation.clip = animation ["Level1_CameraTransition2"].clip;
							animation.Play ();
						}
				}
				
			}
			
			}
			
		}
	}
	
	/// <summary>
	/// Resumes typing with helpTextArray[v] from its first character on cleared text. For v of 2, 4
	/// or 6 the briefing ends instead: GameConstants.isStartHeli is set, this object and the text
	/// are hidden, and the player's StartGame runs.
	/// </summary>
	public void callback(int v){
		isStartUpdate = true;
		fontOffset = 0;
		index = v;
		currentTime = Time.timeSinceLevelLoad + speed;
		text.text = "";
		if (v == 2 || v == 4 || v == 6) {
			GameConstants.isStartHeli = true;
			gameObject.SetActive (false);
			text.gameObject.SetActive (false);
			player.StartGame ();
		}
	}
}
