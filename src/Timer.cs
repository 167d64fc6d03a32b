using UnityEngine;

/// <summary>
/// A clock in whole seconds of unpaused time, taken from Time.timeSinceLevelLoad as GameTimer does.
/// Toggle gives true once each time another duration has passed.
/// </summary>
public class Timer : MonoBehaviour {
	
	private float duration;
	private float start;
	private float pausedAt;
	private float pausedSeconds;
	private float lastToggle;
	private bool isStarted = false;
	private bool isPaused = false;
	
	public void SetTimeDuration(float t){
		duration = t;
	}
	
	public void StartTimer(){
		start = Time.timeSinceLevelLoad;
		pausedSeconds = 0;
		lastToggle = 0;
		isStarted = true;
		isPaused = false;
	}
	
	public void pause(){
		if(isStarted && !isPaused){
			pausedAt = Time.timeSinceLevelLoad;
			isPaused = true;
		}
	}
	
	public void resume(){
		if(isPaused){
			pausedSeconds += Time.timeSinceLevelLoad - pausedAt;
			isPaused = false;
		}
	}
	
	public void Stop(){
		isStarted = false;
	}
	
	private float Elapsed(){
		return (isPaused ? pausedAt : Time.timeSinceLevelLoad) - start - pausedSeconds;
	}
	
	public int GetElapsedTime(){
		if(!isStarted)
			return 0;
		return (int)Elapsed();
	}
	
	public bool Toggle(){
		if(!isStarted || isPaused)
			return false;
		
		if(Elapsed() - lastToggle >= duration){
			lastToggle = Elapsed();
			return true;
		}
		return false;
	}
}
