/*
 * Steers a rigidbody missile toward the parent of the object given to setTargetObject. Each frame
 * it turns toward that target and moves at speed 25 along its forward axis, and it stops while the
 * game is paused or over. When it hits a collider tagged PlayerCollider, it shakes the helicopter
 * of the player set through setPlayer and plays an explosion sound at the impact point. If the
 * target still exists, it sends HitMe to the target's root and spawns a detonator. Then it
 * destroys itself.
 */
using UnityEngine;

public class Missile: MonoBehaviour {

	private Camera cam;
    private GameObject targetEnemy;
    private bool isDestroyMe = false;
    private float speed = 25;

    private AudioSource audio_fire;
    private AudioClip sound_headHit;

    public GameObject prefab_detonator;
    public GameObject smoke_trail;

    private FPS player;

    void Start() {		
		
		
		// The missile needs at least two children, and the second one must carry a Camera.
		cam = transform.GetChild(1).GetComponent<Camera>();
	
	 	sound_headHit  = (AudioClip) Resources.Load("Sound/NearExplosionA", typeof(AudioClip));
		
	 	audio_fire					   = gameObject.AddComponent<AudioSource>();
		audio_fire.clip 		  = sound_headHit ;
		audio_fire.playOnAwake  = false;
		audio_fire.Stop();
		audio_fire.loop         = false; 
		audio_fire.volume       = 1.0f;
		audio_fire.rolloffMode = AudioRolloffMode.Linear;
		
		audio_fire.gameObject.SetActive(true);
			
    }
	
	// Update is called once per frame
	void Update () {

        if (!isDestroyMe)
        {
            if (targetEnemy)
			{
                transform.LookAt(targetEnemy.transform);

                if (GameConstants.isGamePaused || GameConstants.isGameOver)
                {
                    rigidbody.velocity = transform.TransformDirection(new Vector3(0, 0, 0));
                }
                else
                rigidbody.velocity = transform.TransformDirection(new Vector3(0, 0, speed));
            }
			
			
        }
	
	}
	
	

    public void setTargetObject(GameObject obj){
        // obj must have a parent. Making the rigidbody non-kinematic lets the velocity set in
        // Update move it.
        targetEnemy = obj.transform.parent.gameObject;
        rigidbody.isKinematic = false;

        if (smoke_trail)
        {
            smoke_trail.SetActive(true);   
        }
    }

    public void setPlayer(FPS p)
    {
        player = p;
    }
    
    void OnCollisionEnter(Collision collision) { 

        if (!isDestroyMe)
        {
            Collider col = collision.collider;

            if (col.tag == "PlayerCollider")
            {
                if (player)
                    player.shakeHelicopter();

                // Setting isDestroyMe first makes later collisions ignored and stops Update from
                // steering before Destroy takes effect.
                isDestroyMe = true;
				
				
                // The sound is played at a point rather than through audio_fire, which sits on
                // this object and goes away with Destroy.
                AudioSource.PlayClipAtPoint(sound_headHit, transform.position);
                rigidbody.isKinematic = true;
				
                if (targetEnemy)
				{
					
                     
					targetEnemy.transform.root.SendMessage("HitMe", SendMessageOptions.DontRequireReceiver);
                	GameObject bomb =  (GameObject) Instantiate(prefab_detonator, transform.position, Quaternion.identity); 
					bomb.GetComponent<DetonatorForce>().power = 0;		
					bomb.GetComponent<DetonatorForce>().radius = 0;
				}
				
 				foreach (MeshRenderer r in transform.GetComponentsInChildren<MeshRenderer>())
                {
                    Destroy(r.gameObject);
                }

                Destroy(gameObject);
            }
 
        }
        
    }   
	
	
}
