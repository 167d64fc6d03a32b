using UnityEngine;

/// <summary>
/// On each civilian's collider. Shooting a civilian dead fails the mission.
/// </summary>
public class Civilian : MonoBehaviour {
	public bool isHit = false;
	public int health = 2;
	
	private FPS player;
	
	void Start(){
		player = GameObject.Find(GameConstants.SelectedWeaponName).GetComponent<FPS>();
	}
	
	public void decreaseHealth(){
		health -= GameConstants.SelectedWeaponKillPower;
		if(health <= 0){
			isHit = true;
			GameConstants.isGameOver = true;
			player.GameOverWithSuccess(false);
		}
	}
}
