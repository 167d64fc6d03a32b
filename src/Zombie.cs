using UnityEngine;

/// <summary>
/// The root of the zombie prefab; its colliders are children, and the head's name holds "Head".
/// Alive while the game runs, it hits the player every attackDelay seconds.
/// </summary>
public class Zombie : MonoBehaviour {
	public bool isHit = false;
	public bool isHeadshotLocked = false;
	public int health = 4;
	public float attackDelay = 3f;
	
	private float attackTime = 0f;
	private FPS player;
	private Area area;
	
	public void SetPlayer(FPS p, Area a){
		player = p;
		area = a;
	}
	
	void Start(){
		animation.Play();
	}
	
	void Update(){
		if(isHit || !GameConstants.isGameStarted || GameConstants.isGamePaused || GameConstants.isGameOver)
			return;
		
		attackTime += Time.deltaTime;
		if(attackTime >= attackDelay){
			attackTime = 0f;
			player.DoDamage();
		}
	}
	
	public void decreaseHealth(){
		health -= GameConstants.SelectedWeaponKillPower;
		if(health <= 0)
			Die();
	}
	
	/// <summary>
	/// Counts the kill in the saved totals and for its Area. The body no longer stops bullets and
	/// is removed a little later.
	/// </summary>
	public void Die(){
		if(isHit)
			return;
		
		isHit = true;
		foreach(Collider c in GetComponentsInChildren<Collider>())
			c.enabled = false;
		animation.Play("Death");
		GameConstants.totalKills++;
		GameConstants.zombie_kills++;
		player.SetTotalKills(GameConstants.totalKills);
		area.ZombieKilled();
		Destroy(gameObject, 3f);
	}
}
