using UnityEngine;

/// <summary>
/// Added by FPS to each bullet. A headshot bullet carries its own camera to the head in slow
/// motion; then the zombie dies as a headshot and firing comes back. Without a target it does
/// nothing.
/// </summary>
public class Bullet : MonoBehaviour {
	public float speed = 15f;
	
	private GameObject target;
	private Zombie zombie;
	
	public void setTargetObject(GameObject head){
		target = head;
		zombie = head.transform.root.GetComponent<Zombie>();
	}
	
	public void showCamera(){
		GetComponentsInChildren<Camera>(true)[0].gameObject.SetActive(true);
	}
	
	void Update(){
		if(target == null || GameConstants.isGamePaused)
			return;
		
		Vector3 way = target.transform.position - transform.position;
		if(way.magnitude > speed * Time.deltaTime){
			transform.LookAt(target.transform);
			transform.position += way.normalized * speed * Time.deltaTime;
			return;
		}
		
		target = null;
		GameConstants.totalHeadshots++;
		zombie.Die();
		
		GameObject headShotText = GameObject.Find("HeadshotText");
		iTween.FadeTo(headShotText, iTween.Hash("alpha", 1f, "time", 0.3f));
		iTween.FadeTo(headShotText, iTween.Hash("alpha", 0f, "time", 0.3f, "delay", 1.5f));
		
		GameObject.Find(GameConstants.SelectedWeaponName).GetComponent<FPS>().SetFireEnable(true);
		Destroy(gameObject);
	}
}
