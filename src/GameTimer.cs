/*
 * Draws a GUI time bar that shrinks from full width as unpaused time passes after StartTime, and
 * gives callers the elapsed seconds. Elapsed time is the level time since start, minus the total
 * span spent between Pause and Resume. SetTimeDuration must run before the bar is drawn so that a
 * shrink rate exists. Toggle then returns true once each time another duration has passed.
 * Increment and Decrement move the start point, and they call reset when it passes the present or
 * drops below zero.
 */
using UnityEngine;

public class GameTimer:MonoBehaviour
{    
 
	/// <summary>
	/// Until StartTime sets this, the bar keeps the full width that ResetTime gave it.
	/// </summary>
	private bool  isStarted = false; 
	
	public bool isPaused = false; 
	 
	private double start = -1;
	private double startTime = -1;
    private  double seconds = -1;
    private  double start_paused_seconds = -1;
    private  double paused_seconds = -1;
    private float timeDelay = 0;
	private float widthPerSecond;
	

	public Texture2D texture_gameplay_timebar_clock,
	texture_gameplay_timebar, 
	texture_gameplay_timerbar_back;

	private Rect timebar_rect;
	
	
	
	/// <summary>
	/// Textures and the bar rect are set here, so the time bar is sized once when the component wakes.
	/// </summary>
	void Awake()
	{
		
	 	texture_gameplay_timebar_clock      = (Texture2D)Resources.Load("GamePlay/timebar_clock"      , typeof(Texture2D));
	 	texture_gameplay_timebar            = (Texture2D)Resources.Load("GamePlay/timebar"      , typeof(Texture2D));
	 	texture_gameplay_timerbar_back      = (Texture2D)Resources.Load("GamePlay/timebar_back"          , typeof(Texture2D));
	 	 
	 	// The height is scaled with getX, the same factor used for the width.
	 	timebar_rect = new Rect(Utils.getX(525),Utils.getY(25), Utils.getX(texture_gameplay_timebar.width), Utils.getX(texture_gameplay_timebar.height));

	}
	
	
	public void ResetTime()
	{
		timebar_rect.width = Utils.getX(texture_gameplay_timebar.width);
		start = Time.timeSinceLevelLoad;
		
	} 
	
	
  	void OnGUI()
  	{	
		GUI.depth = 2;
		
		
		// Later GUI draws appear on top, so the clock is drawn over the bar and the bar over its
		// back.
		DrawBackground(520,20,texture_gameplay_timerbar_back,-5,-5);
		DrawTimeBarBackground(525,25,texture_gameplay_timebar,-5,-5);
		DrawBackground(445,0,texture_gameplay_timebar_clock,-10,-10);
		
		
	} 

	void DrawBackground (float x, float y, Texture2D texture_, float offsetX, float offsetY  )
	{		
		
		// With offsetY of -5 on a 40 px texture, offsetY becomes -2 and the drawn height is
		// getY(38).
		offsetX = texture_.width * (offsetX / 100);
		offsetY = texture_.height * (offsetY / 100);
		
		GUI.DrawTexture (new Rect (Utils.getX(x), Utils.getY(y), Utils.getX(texture_.width), Utils.getY(texture_.height + offsetY) ), texture_);
	}
	
	void DrawTimeBarBackground(float x, float y,Texture2D texture_, float offsetX, float offsetY)
	{
		
	 
		offsetX = Utils.getX(texture_.width) * (offsetX / 100);
	 	offsetY = Utils.getY(texture_.height) * (offsetY / 100); 
	
		if(!isPaused && isStarted)
		{ 		
			// The bar shrinks by widthPerSecond scaled pixels per unpaused second. With a 200 px texture
			// and a 20 s duration, widthPerSecond is 10, so after 5 s the width is getX(200) -
			// getX(10)*5.
			timebar_rect.width = Utils.getX(texture_gameplay_timebar.width) -  Utils.getX(widthPerSecond)  * (float)((Time.timeSinceLevelLoad - start ) - paused_seconds); 
		}
		// While paused or not started, the rect keeps its last width, so the bar stays still.
		GUI.DrawTexture (timebar_rect, texture_);
	}
	
 	
	public void reset()
	{
		// reset restores full width and clears the pause bookkeeping, but keeps timeDelay and
		// widthPerSecond.
		ResetTime();
		isStarted = false;
		isPaused = false;
		start_paused_seconds = 0;
		paused_seconds = 0;
		start =  Time.timeSinceLevelLoad;		 
		startTime =  0;
	}
	
	
	public void StartTime()
	{ 
		reset();	
 		startTime = 0;
		// start is set again after reset so that counting begins now.
		start =  Time.timeSinceLevelLoad;
		isStarted = true;	
	} 
	
	public void Pause()
	{
		start_paused_seconds = Time.timeSinceLevelLoad;
		
		isPaused = true;
	}
	
	public void Resume()
	{				
		
		isPaused = false;		
		// For example, pausing at 10 s and resuming at 13 s adds 3, so elapsed time leaves those
		// seconds out.
		paused_seconds+= ( Time.timeSinceLevelLoad - start_paused_seconds);
	 
		
	}
	
	/// <summary>
	/// Must be called before the bar is drawn; widthPerSecond is only set here, and a zero duration
	/// divides by zero.
	/// </summary>
	public void SetTimeDuration(float t)
	{
		timeDelay = t;
		 
		widthPerSecond =  texture_gameplay_timebar.width / timeDelay;
	}
	
	public void Increment( float t)
	{
		// Moving start later takes t off the elapsed time. If start passes the current level time,
		// reset also clears isStarted, which stops the bar until StartTime is called again.
		start += t;
		if(start > Time.timeSinceLevelLoad)
		{
			reset();
		}
	}
	
	public void Decrement( float t)
	{
		// Moving start earlier adds t to the elapsed time.
		start -= t;
		if(start < 0 )
		{
			reset();
		}
	}
	
	public int GetElapsedTime()
	{
		
		// While paused, this returns the last value that this method or Toggle stored in seconds.
		if(!isPaused)
		{
		  seconds = (Time.timeSinceLevelLoad - start ) - paused_seconds;
		  return (int) seconds;
		}
		
		return (int) seconds;
				
	}
	
	
	public bool Toggle()
	{ 		
		if(!isPaused)
		{
		  seconds = (Time.timeSinceLevelLoad - start ) - paused_seconds;
		
			// startTime marks the last trigger. With a duration of 5, Toggle returns true at 5 s
			// and sets startTime to 5, so the next true comes at 10 s.
			if((seconds - startTime) >= timeDelay)
			{
 				startTime  = seconds;
				return true;
			}
				
			return false ;
		}
		
		return false;
	}
	
	
	

}
