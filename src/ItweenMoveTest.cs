/*
 * Moves the object along the iTween path "helipath", advancing 0.00008 of the path each frame
 * while the game runs and isStartHeli is set. It wraps back to the start at 1. The object faces a
 * point 0.1 further along the path. It plays its AudioSource on the first collision only.
 */
using UnityEngine;

public class ItweenMoveTest : MonoBehaviour
{

    float percentage = 0;
    Vector3[] path;

    public AudioClip sound_helicopterFallingDown;
     
      
    
  
   
	// Use this for initialization
	void Start () 
	{
	
		path = iTweenPath.GetPath ("helipath");
		iTween.PutOnPath(gameObject,path,0.0001f);
       
     
	}
	
	// Update is called once per frame
	void Update () 
	{
        if (!GameConstants.isGamePaused && !GameConstants.isGameOver)
        {

            if (GameConstants.isStartHeli)
            {
                iTween.PutOnPath(gameObject, path, percentage);
                percentage += 0.00008f;
            }
            
        }

	  
        transform.LookAt(iTween.PointOnPath(path, percentage + 0.1f));

        if (percentage >= 1)
        {
            percentage = 0;
        }
 
     
    }

    bool isHeliCollided = false;
    void OnCollisionEnter(Collision collision)
    {

        if (!isHeliCollided)
        {
            audio.Play();
            isHeliCollided = true;
        }
        

    }


   

}
