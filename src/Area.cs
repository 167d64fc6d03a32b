using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Sends a copy of prefab_zombie every spawnDelay seconds while the game runs, zombieCount in all
/// (0 sends without limit), and counts its own zombies killed. Level 4 chains its Areas through
/// nextArea and briefs the player again before each of them.
/// </summary>
public class Area : MonoBehaviour {
	public GameObject prefab_zombie;
	public float spawnDelay = 3f;
	public int zombieCount = 0;
	public GameObject nextArea;
	public GameObject objectives;
	
	public int kills = 0;
	
	private FPS player;
	private bool isPaused = false;
	private float spawnTime = 0f;
	private int sent = 0;
	private List<Zombie> zombies = new List<Zombie>();
	
	public void SetPlayer(FPS p){
		player = p;
	}
	
	void Update(){
		if(player == null || isPaused || !GameConstants.isGameStarted || GameConstants.isGamePaused || GameConstants.isGameOver)
			return;
		
		spawnTime += Time.deltaTime;
		if(spawnTime >= spawnDelay && (zombieCount == 0 || sent < zombieCount)){
			spawnTime = 0f;
			sent++;
			GameObject go = (GameObject) Instantiate(prefab_zombie, transform.position, transform.rotation);
			Zombie z = go.GetComponent<Zombie>();
			z.SetPlayer(player, this);
			zombies.Add(z);
		}
	}
	
	public void Pause(){
		isPaused = true;
		foreach(Zombie z in zombies){
			if(z && !z.isHit)
				z.animation.Stop();
		}
	}
	
	public void Resume(){
		isPaused = false;
		foreach(Zombie z in zombies){
			if(z && !z.isHit)
				z.animation.Play();
		}
	}
	
	/// <summary>
	/// Levels 1 to 3 are won once the kills of all Areas reach the mission's target; level 4, which
	/// has no missionList entry, once all of this Area's zombies are dead.
	/// </summary>
	public void ZombieKilled(){
		kills++;
		
		if(GameConstants.levelNo != 4){
			int total = 0;
			foreach(GameObject area in GameObject.FindGameObjectsWithTag("Area")){
				total += area.GetComponent<Area>().kills;
			}
			if(total >= player.GetCurrentMissionStats())
				MissionWon();
		}else if(kills >= zombieCount){
			if(nextArea != null){
				player.StopGame();
				nextArea.SetActive(true);
				nextArea.GetComponent<Area>().SetPlayer(player);
				
				objectives.SetActive(true);
				MissionObjectives briefing = objectives.GetComponent<MissionObjectives>();
				briefing.objectiveText.SetActive(true);
				briefing.Next();
				briefing.isStartUpdate = true;
			}else{
				MissionWon();
			}
		}
	}
	
	private void MissionWon(){
		if(player.gameOverWithSuccess)
			return;
		
		foreach(GameObject civilian in GameObject.FindGameObjectsWithTag("Civilian")){
			if(!civilian.GetComponent<Civilian>().isHit)
				GameConstants.civilianRescued++;
		}
		player.GameOverWithSuccess(true);
	}
}
