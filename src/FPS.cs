/*
 * Runs the player's weapon and HUD in a Unity shooter. Start finds the scene's buttons, dialogs,
 * labels, sounds and health bars, applies per-weapon stats and hides everything until StartGame
 * runs. Events on the "Show" clip then call StartLoadingWeapon and StartGameNowEvent, which starts
 * the game timer and sets GameConstants.isGameStarted. From then on, Update reads touch or mouse
 * input, steers the view, fires raycasts from the screen centre, spawns bullets and impact
 * effects, and damages zombies, civilians and barrels. All of this is coordinated through
 * GameConstants static flags (isGameStarted, isGameOver, isGamePaused, isFireEnabled). When
 * gameEndTimer fires, Update opens either the game-over dialog (whose kill and point totals then
 * count up) or the mission-complete screen.
 */
using UnityEngine;
using System.Collections;

public class FPS : MonoBehaviour {
	/// <summary>
	/// Muzzle point. Bullets spawn at its position and rotation, and SetWeaponPosition turns it
	/// toward the target so that its forward axis sets the bullet's velocity.
	/// </summary>
	public Transform nosel;
	/// <summary>
	/// Start overwrites this with the child named "Sparks". Its emitter is switched on while a shot
	/// is fired and off when the trigger is released or ammo runs out.
	/// </summary>
	public Transform spark;
	private ParticleAnimator sparkAnimator;
	/// <summary>
	/// Shown when leaving or restarting the scene. OnGUI draws no HUD while it is active.
	/// </summary>
	public GameObject LoadingBackground;
	/// <summary>
	/// Start replaces this with the scene object named "Timer", which CreateTimer then clones for
	/// each timer.
	/// </summary>
	public GameObject prefab_timer;
	
	/// <summary>
	/// Time.time after which the next shot may fire. Each shot sets it to the current time plus
	/// fireRate.
	/// </summary>
	internal float nextFire = 0.0F;
	/// <summary>
	/// Seconds between shots. SetWeaponStats overwrites it for each known weapon.
	/// </summary>
	public float fireRate = 0.5F;
	public float speed = 120f;
	
	private AudioSource audio_slowBullet; 
	private AudioSource audio_weaponReload; 
	private AudioClip sound_fire;
	private AudioClip sound_explosion1;
	private AudioClip sound_slowBullet;
	private AudioClip sound_metalHit;
	private AudioClip sound_buildingHit;
	private AudioClip sound_reloadWeapon;
	private AudioClip sound_reloadWeapon1;
	private AudioClip sound_scoreCounter;
	private GUISkin timeFont;
	
	/// <summary>
	/// Only element 0 is used. It is instantiated where a barrel is destroyed.
	/// </summary>
	public GameObject[] Detonators;
	/// <summary>
	/// Shared between Update, OnTouchMoved and SetWeaponPosition. Update sets the ray before the
	/// touch handlers run, and the touch handlers and the shot raycast write into the same hit.
	/// </summary>
	private RaycastHit hit;
	private Ray ray;
	/// <summary>
	/// Toggled by the zoom button. True means a field of view of 20, false means 60.
	/// </summary>
	private bool isZoom;

	/// <summary>
	/// There are three crosshair looks: crosshair is the default, crosshair2 appears over a zombie
	/// not yet hit, and crosshair3 over a civilian not yet hit. selectedCrosshair is the one OnGUI
	/// draws.
	/// </summary>
	public Texture2D crosshair;
	public Texture2D crosshair2;
	public Texture2D crosshair3;
	public Texture2D selectedCrosshair;
	/// <summary>
	/// The texture currently drawn for the fire button. It switches between fireButtonNormal and
	/// fireButtonPressed.
	/// </summary>
	public Texture2D fireButton;
	public Texture2D fireButtonNormal;
	public Texture2D fireButtonPressed;
	
	public Texture2D zoomButton;
	public Texture2D reloadButton;
	
	public Texture2D bar_score;
	public GUISkin skin_text_score;
	
	/// <summary>
	/// GUI-space rectangles with a top-left origin, computed once in Start. isInBounds flips touch
	/// y before testing against them.
	/// </summary>
	private Rect fireButtonRect;
	private Rect zoomButtonRect;
	private Rect reloadButtonRect;
	
	/// <summary>
	/// rotationX is rebuilt on every drag from the current yaw. rotationY accumulates across drags
	/// and is clamped to -80..70.
	/// </summary>
	private float rotationX;
	private float rotationY;

	/// <summary>
	/// Recomputed in Update only on frames where the elapsed seconds are a multiple of 60;
	/// otherwise the last value is kept.
	/// </summary>
	private float minutes;
	
	/// <summary>
	/// Scene overlay named "Damage". Start makes it transparent, and Update lowers its alpha by
	/// 0.02 each frame.
	/// </summary>
	private GameObject damage;
	private GameObject muzzleFlash;
	
	public GameObject prefab_bullet;
	/// <summary>
	/// gameTimer measures the round. gameEndTimer is started when the round ends, and when its
	/// Toggle returns true, Update opens the result screen.
	/// </summary>
	private Timer gameTimer;
	private Timer gameEndTimer;
	
	/// <summary>
	/// True from the start of a reload until ReloadCompleteEvent. While it is true, Update skips
	/// all firing and aiming input.
	/// </summary>
	private bool isReloading;
	
	private GameObject gameOverDialog;
	private GameObject gameCompleteDialog;
	private GameObject gamePauseDialog;
	private GameObject ScoreAndTimePanel;
	
	private DialogButton pauseButton;
	private DialogButton resumeButton;
	private DialogButton homeButton;
	private DialogButton restartButton;
	private DialogButton submitScoreButton;
	private DialogButton nextMissionButton;
	
	private DialogButton gameover_button_restart;
	private DialogButton gameover_button_home;
	
	private TextMesh gameover_text_kills;
	private TextMesh gameover_text_points;
	private TextMesh gameover_text_time;
	
	private TextMesh text_kills;
	private TextMesh text_time;
	private TextMesh text_points;
	
	private GameObject StatsBackground;
	
	private TextMesh text_shots_fired;
	private TextMesh text_shots_hit;
	private TextMesh text_accuracy;
	private TextMesh text_survival_time;
	private TextMesh text_civilians_rescued;
	private TextMesh text_zombie_kills;
	
	/// <summary>
	/// Rounds left in the current magazine: decremented per shot, refilled by ReloadCompleteEvent.
	/// This class only reads totalBullets, in the check that totalBullets + bulletsPerMagazine is
	/// above 0.
	/// </summary>
	public int bulletsPerMagazine = 30;
	public int totalBullets = 20;
	
	/// <summary>
	/// Cleared at the start of each input pass in Update and set again by any touch or mouse press
	/// on the fire button, so firing stops as soon as nothing presses it.
	/// </summary>
	private bool isFiring;
	
	/// <summary>
	/// Forward speed given to a new bullet along the muzzle's z axis. A headshot sets it to 0 so
	/// the bullet is not pushed, and the next shot sets it back to 130.
	/// </summary>
	private int bulletSpeed = 130;
	
	/// <summary>
	/// Ten HUD objects, HealthBar1 to HealthBar10. Index health is the highest bar still shown.
	/// </summary>
	private GameObject[] healthBars;
	
	/// <summary>
	/// Counts hits down to the next health loss. With the value 1, every DoDamage call costs one
	/// health; a value of 3 would make three calls cost one.
	/// </summary>
	public int healthHitOffset = 1;
	private int pointsDivider = 1;
	private Rect crossHairRect;
	
	/// <summary>
	/// Counters the game-over dialog steps up, frame by frame, toward GameConstants.totalKills and
	/// totalPoints.
	/// </summary>
	private int killCount = 0;
	private int pointsCount = 0;
	private AudioClip sound_buttonClick;
	private Vector3 previousPosition;
	
	/// <summary>
	/// Hold the last drag position between moves. OnTouchMoved briefly reuses them for the delta
	/// before storing the new position.
	/// </summary>
	private float sx, sy = 0.0f;
    /// <summary>
    /// Accumulate drag deltas and are clamped to -190..370 horizontally and -330..110 vertically.
    /// The view rotation does not read them.
    /// </summary>
    private float maxOffsetX = 0.0f;
    private float maxOffsetY = 0.0f;
	
	/// <summary>
	/// Keys look like "l2m3" (level 2, mission 3) and map to an int per mission, read by
	/// GetCurrentMissionStats.
	/// </summary>
	public System.Collections.Hashtable missionList;
	
	/// <summary>
	/// Delay in seconds before the weapon's "Starting" sound plays, set per weapon in Start.
	/// </summary>
	private float startLoadingDelay = 0f;
	
	/// <summary>
	/// Guards GameOverWithSuccess so its body runs only once per round.
	/// </summary>
	public bool gameOverWithSuccess = false;
	
	/// <summary>
	/// Builds the key from GameConstants: level 2 and mission 3 give "l2m3", which returns 40. A
	/// pair not in the table yields null, which the int cast cannot unbox, so the call throws.
	/// </summary>
	public int GetCurrentMissionStats(){
		return ((int)(missionList[("l"+GameConstants.levelNo+"m"+GameConstants.missionNo)]));
	}
		
	void Start(){
		// Runs before totalKills and totalPoints are loaded from PlayerPrefs below, so those
		// loaded values are what the round starts from.
		GameConstants.Reset();
		
		missionList = new System.Collections.Hashtable();
		
		missionList.Add ("l1m1",10);
		missionList.Add ("l1m2",25);
		missionList.Add ("l1m3",30);
		
		missionList.Add ("l2m1",20);
		missionList.Add ("l2m2",30);
		missionList.Add ("l2m3",40);
		
		missionList.Add ("l3m1",15);
		missionList.Add ("l3m2",30);
		missionList.Add ("l3m3",35);
		
		// Every object tagged Area receives this component through SetPlayer. Pause and resume
		// later find the same objects by tag.
		GameObject[] areas = GameObject.FindGameObjectsWithTag("Area");
		
		for(int i=0;i<areas.Length;i++){
			areas[i].GetComponent<Area>().SetPlayer(this.gameObject.GetComponent<FPS>());	
		}
		
		GameConstants.totalKills = PlayerPrefs.GetInt("totalKills",0);
		
		GameObject headShotText = GameObject.Find("HeadshotText");
		// The headshot label starts fully transparent (alpha 0).
		headShotText.renderer.material.color = new Color(1,1,1, 0);
		
		// No default is given, so a missing "points" key reads as 0.
		GameConstants.totalPoints = PlayerPrefs.GetInt("points");
		
		// Several dialogs share HomeButton_OnClick. Each button is found by its scene name, so a
		// renamed object would fail here at startup.
		pauseButton = GameObject.Find("PauseButton").GetComponent<DialogButton>();
		pauseButton.TouchDown_Click_Event += PauseButton_OnClick;
		
		resumeButton = GameObject.Find("ResumeButton").GetComponent<DialogButton>();
		resumeButton.TouchDown_Click_Event += ResumeGameButton_OnClick;
		
		homeButton = GameObject.Find("HomeButton").GetComponent<DialogButton>();
		homeButton.TouchDown_Click_Event += HomeButton_OnClick;
		
		gameover_button_restart = GameObject.Find("gameover_button_restart").GetComponent<DialogButton>();
		gameover_button_restart.TouchDown_Click_Event += RestartButton_OnClick;
		
		gameover_button_home = GameObject.Find("gameover_button_home").GetComponent<DialogButton>();
		gameover_button_home.TouchDown_Click_Event += HomeButton_OnClick;
		
		submitScoreButton = GameObject.Find("gameover_button_submitScore").GetComponent<DialogButton>();
		submitScoreButton.TouchDown_Click_Event += SubmitScoreButton_OnClick;
		
		nextMissionButton = GameObject.Find("complete_button_nextMission").GetComponent<DialogButton>();
		nextMissionButton.TouchDown_Click_Event += nextMissionButton_OnClick;
		
		DialogButton complete_button_home = GameObject.Find("complete_button_home").GetComponent<DialogButton>();
		complete_button_home.TouchDown_Click_Event += HomeButton_OnClick;
		
		// This is a static event. OnDestroy removes the handler so a reloaded scene does not keep
		// calling into a destroyed object.
		GooglePlayCenterWrapper.onSignInSucceededEvent += onSignInSucceededEventListener;
		
		ScoreAndTimePanel = GameObject.Find("Scoring Panel");
		
		// Only level 4 has the stats screen. On other levels these fields stay null, and
		// missionSuccessfull does not touch them there.
		if(GameConstants.levelNo == 4){
			StatsBackground = GameObject.Find("StatsBackground");
			text_accuracy = GameObject.Find("Accuracy").GetComponent<TextMesh>();
			text_civilians_rescued = GameObject.Find("CivilianRescued").GetComponent<TextMesh>();
			text_zombie_kills = GameObject.Find("Kills").GetComponent<TextMesh>();
			text_shots_fired = GameObject.Find("ShotsFired").GetComponent<TextMesh>();
			text_shots_hit = GameObject.Find("ShotsHit").GetComponent<TextMesh>();
			text_survival_time = GameObject.Find("SurvivalTime").GetComponent<TextMesh>();
			
			DialogButton Stats_HomeButton = GameObject.Find("StatsHomeButton").GetComponent<DialogButton>();
			Stats_HomeButton.TouchDown_Click_Event += HomeButton_OnClick;
			
			StatsBackground.SetActive(false);	
		}
		
		gameover_text_time = GameObject.Find("text_time").GetComponent<TextMesh>();
		gameover_text_points = GameObject.Find("text_points").GetComponent<TextMesh>();
		gameover_text_kills = GameObject.Find("text_kills").GetComponent<TextMesh>();
		sound_buttonClick = (AudioClip)Resources.Load("Sound/Button Click2", typeof(AudioClip));
		
		text_kills = GameObject.Find("ScoreKillText").GetComponent<TextMesh>();
		text_time = GameObject.Find("ScoreTimeText").GetComponent<TextMesh>();
		text_points = GameObject.Find("ScorePointsText").GetComponent<TextMesh>();
		
		text_points.text = GameConstants.totalPoints + "";
		
		// Must be assigned before CreateTimer runs below, because CreateTimer clones this object.
		prefab_timer = GameObject.Find("Timer");
		
		text_kills.text = GameConstants.totalKills + "";
		
		Screen.orientation = ScreenOrientation.LandscapeLeft;
		
		// The fire sound's resource is named after the selected weapon.
		sound_fire = (AudioClip)Resources.Load("Sound/"+(GameConstants.SelectedWeaponName), typeof(AudioClip));
		sound_explosion1 = (AudioClip)Resources.Load("Sound/NearExplosionA", typeof(AudioClip));
		sound_slowBullet = (AudioClip)Resources.Load("Sound/Slow Bullet shoot sound effect1", typeof(AudioClip));
		sound_reloadWeapon = (AudioClip)Resources.Load("Sound/Gun Loading", typeof(AudioClip));
		sound_reloadWeapon1 = (AudioClip)Resources.Load("Sound/Gun Loading1", typeof(AudioClip));
		sound_scoreCounter = (AudioClip)Resources.Load("Sound/countdown", typeof(AudioClip));
		
		fireButtonNormal = (Texture2D)Resources.Load("Images/Gameplay/Fire",typeof(Texture2D));
		fireButtonPressed = (Texture2D)Resources.Load("Images/Gameplay/Fire2",typeof(Texture2D));
		fireButton = fireButtonNormal;
		zoomButton = (Texture2D) Resources.Load("Images/Gameplay/zoom", typeof(Texture2D));
		timeFont = ((GUISkin)Resources.Load("GUISkins/TimeFont",typeof(GUISkin)));
		
		// The muzzle flash starts hidden, and a shot only plays it when the camera is unzoomed.
		muzzleFlash = transform.FindChild("muzzle_flash").gameObject;
		muzzleFlash.animation["Flash"].speed = 5;
		muzzleFlash.SetActive(false);
		
		spark = transform.FindChild("Sparks");
		sparkAnimator = spark.GetComponent<ParticleAnimator>();
		sparkAnimator.particleEmitter.emit = false;
		
		// Finds and hides all ten bars, then shows indices 0 through health. With health 4,
		// HealthBar1 to HealthBar5 show; health must stay at most 9 for ten bars.
		healthBars = new GameObject[10];
		
		for(int i=0;i<healthBars.Length;i++){
			healthBars[i] = GameObject.Find("HealthBar"+(i+1));
			healthBars[i].SetActive(false);
		}
		
		for(int i=0;i<=GameConstants.health;i++){
			healthBars[i].SetActive(true);
		}
		
		// Saved so RestartButton_OnClick can restore the health the round began with.
		GameConstants.previousHealth = GameConstants.health;
		
		
		// Separate sources for the slow-motion headshot sound and the reload sounds, so pause can
		// stop one and pause the other without touching the main audio.
		audio_slowBullet = this.gameObject.AddComponent<AudioSource>();
		audio_slowBullet.clip = sound_slowBullet;
		audio_slowBullet.playOnAwake = false;
		audio_slowBullet.Stop();
		audio_slowBullet.loop = false;
		audio_slowBullet.volume = 2.0F; 
		audio_slowBullet.rolloffMode = AudioRolloffMode.Linear;
		
		audio_weaponReload = this.gameObject.AddComponent<AudioSource>();
		audio_weaponReload.clip = sound_reloadWeapon1;
		audio_weaponReload.playOnAwake = false;
		audio_weaponReload.Stop();
		audio_weaponReload.loop = false;
		audio_weaponReload.volume = 1f; 
		audio_weaponReload.rolloffMode = AudioRolloffMode.Linear;
		
		reloadButton = (Texture2D) Resources.Load("Images/Gameplay/button_reload",typeof(Texture2D));
		// Anchored from the bottom-right corner and scaled through Utils.getY. They are computed
		// once, so later screen-size changes are not followed.
		fireButtonRect = new Rect (Screen.width - Utils.getY(fireButton.width/1.2f+70), Screen.height - Utils.getY(fireButton.height/1.2f+20), Utils.getY(fireButton.width/1.1f), Utils.getY(fireButton.height/1.1f));
		zoomButtonRect = new Rect (Screen.width - Utils.getY(zoomButton.width + 200), Screen.height - Utils.getY(zoomButton.height) - Utils.getY (5), Utils.getY(zoomButton.width-10), Utils.getY(zoomButton.height-10));
		reloadButtonRect = new Rect (Screen.width - Utils.getY(90), Screen.height - Utils.getY(reloadButton.height) - Utils.getY(100), Utils.getY(reloadButton.width/2), Utils.getY(reloadButton.height/2));

		damage = GameObject.Find("Damage");
		damage.renderer.material.color = new Color(1,1,1, 0);
		
		// Adds two events to the "Show" clip: StartLoadingWeapon at 0 s and StartGameNowEvent at
		// 1.09 s. Play time therefore decides when input starts being handled.
		AnimationEvent evt = new AnimationEvent();
		evt.time = 1.09f;
		evt.floatParameter = 2;
		evt.functionName = "StartGameNowEvent";
		animation["Show"].clip.AddEvent(evt);
		
		evt = new AnimationEvent();
		evt.time = 0f;
		evt.floatParameter = 2;
		evt.functionName = "StartLoadingWeapon";
		animation["Show"].clip.AddEvent(evt);
		// Passing the clip length places ReloadCompleteEvent at the very end of the "Reload" clip.
		SetWeaponReloadEvent(animation["Reload"].length);
		
		// Durations 4 and 2 are passed to each cloned timer's SetTimeDuration.
		gameTimer = CreateTimer(4);
		gameEndTimer = CreateTimer(2);
		
		// Per-weapon setup of shot interval, magazine size, Single_Shot animation speed,
		// loading-sound delay and crosshairs. For example, the Ak47 fires every 0.15 s from 30
		// rounds, and the MK11 every 1 s from 10. Any other weapon keeps the inspector values.
		if(GameConstants.SelectedWeaponName == (""+WeaponSelectionScript.WeaponType.Ak47))				
		{
			SetWeaponStats(0.15f, 30, 5, "Single_Shot");
			muzzleFlash.animation["Flash"].speed = 6;
			startLoadingDelay = 0.1f;
			crosshair = (Texture2D) Resources.Load("Images/Gameplay/1", typeof(Texture2D));
			crosshair2 = (Texture2D) Resources.Load("Images/Gameplay/1red", typeof(Texture2D));
			crosshair3 = (Texture2D) Resources.Load("Images/Gameplay/1rednot", typeof(Texture2D));
		}else if(GameConstants.SelectedWeaponName == (""+WeaponSelectionScript.WeaponType.HK))
		{
			SetWeaponStats(0.1f, 30, 6, "Single_Shot");
			muzzleFlash.animation["Flash"].speed = 8;
			startLoadingDelay = 0.6f;
			crosshair = (Texture2D) Resources.Load("Images/Gameplay/1", typeof(Texture2D));
			crosshair2 = (Texture2D) Resources.Load("Images/Gameplay/1red", typeof(Texture2D));
			crosshair3 = (Texture2D) Resources.Load("Images/Gameplay/1rednot", typeof(Texture2D));
		}else if(GameConstants.SelectedWeaponName == (""+WeaponSelectionScript.WeaponType.M16))
		{
			SetWeaponStats(0.1f, 30, 6, "Single_Shot");
			muzzleFlash.animation["Flash"].speed = 6;
			startLoadingDelay = 0.2f;
			crosshair = (Texture2D) Resources.Load("Images/Gameplay/2", typeof(Texture2D));
			crosshair2 = (Texture2D) Resources.Load("Images/Gameplay/2red", typeof(Texture2D));
			crosshair3 = (Texture2D) Resources.Load("Images/Gameplay/2rednot", typeof(Texture2D));
		}else if(GameConstants.SelectedWeaponName == (""+WeaponSelectionScript.WeaponType.MK11))
		{
			SetWeaponStats(1, 10, 2, "Single_Shot");
			muzzleFlash.animation["Flash"].speed = 5;
			startLoadingDelay = 0.25f;
			crosshair = (Texture2D) Resources.Load("Images/Gameplay/3", typeof(Texture2D));
			crosshair2 = (Texture2D) Resources.Load("Images/Gameplay/3red", typeof(Texture2D));
			crosshair3 = (Texture2D) Resources.Load("Images/Gameplay/3rednot", typeof(Texture2D));
		}
		
		selectedCrosshair = crosshair;
		
		// Draws the crosshair at half its texture size after scaling, centred by subtracting half
		// its drawn size from the screen centre.
		crossHairRect = new Rect (Screen.width / 2 - Utils.getY(selectedCrosshair.width/2.0f)/2.0f, Screen.height / 2 - Utils.getY(selectedCrosshair.height/2.0f)/2.0f, Utils.getY(selectedCrosshair.width/2.0f), Utils.getY(selectedCrosshair.height/2.0f));
		
 		// Nothing animates or shows until StartGame re-enables the children and plays the
 		// animation.
 		animation.Stop();
		
		for(int i=0; i<transform.childCount;i++){
			transform.GetChild(i).gameObject.SetActive(false);
		}
		transform.Find("muzzle_flash").gameObject.SetActive(false);
			
		gamePauseDialog = GameObject.Find("GamePauseDialog");
		gameOverDialog = GameObject.Find("GameOverDialog");
		gameCompleteDialog = GameObject.Find("GameCompleteDialog");
		
		
		// Sets alpha to 0 instantly so the later fade to 1 in missionSuccessfull fades the dialog
		// in.
		iTween.FadeTo(gameCompleteDialog, iTween.Hash("alpha",0f, "time",0f));
		gamePauseDialog.SetActive(false);
		gameOverDialog.SetActive(false);
		gameCompleteDialog.SetActive(false);
	}
	
	/// <summary>
	/// Adds an event at the given time on the "Reload" clip that calls ReloadCompleteEvent. Each
	/// call adds another event, so calling it twice with the same time would finish a reload twice.
	/// </summary>
	public void SetWeaponReloadEvent(float time){
		AnimationEvent evt = new AnimationEvent();
		evt.time 				= time;
		evt.floatParameter 		= 2;
		evt.functionName 		= "ReloadCompleteEvent";
		animation["Reload"].clip.AddEvent(evt);
	}
	
	/// <summary>
	/// Undoes Start's hiding: re-activates every child except the muzzle flash, shows the scoring
	/// panel and plays the default animation.
	/// </summary>
	public void StartGame(){
		for(int i=0; i<transform.childCount;i++){
			transform.GetChild(i).gameObject.SetActive(true);
		}
		transform.Find("muzzle_flash").gameObject.SetActive(false);
		
		ScoreAndTimePanel.SetActive(true);
		animation.Play();
	}
	
	/// <summary>
	/// Fired at time 0 of "Show". It loads the "&lt;weapon&gt;Starting" clip and plays it after the
	/// weapon's startLoadingDelay on the reload source.
	/// </summary>
	public void StartLoadingWeapon(int t){
		sound_reloadWeapon1 = (AudioClip)Resources.Load("Sound/"+GameConstants.SelectedWeaponName+"Starting", typeof(AudioClip));
		
		audio_weaponReload.Stop();
		audio_weaponReload.clip = sound_reloadWeapon1;
		audio_weaponReload.PlayDelayed(startLoadingDelay);	
	}
	
	/// <summary>
	/// Fired at 1.09 s of "Show". From here, Update's gameplay branch runs, once the game is
	/// neither over nor paused.
	/// </summary>
	public void StartGameNowEvent(int s){
		gameTimer.StartTimer();
		GameConstants.isGameStarted = true;
	}
	
	/// <summary>
	/// Refills to a fixed 30 rounds, or 10 for the MK11, regardless of what SetWeaponStats set. It
	/// then clears isReloading so Update accepts firing again.
	/// </summary>
	public void ReloadCompleteEvent(int r){
		isReloading = false;
		bulletsPerMagazine = 30;
		
		
		if(GameConstants.SelectedWeaponName == (""+WeaponSelectionScript.WeaponType.MK11))				
			bulletsPerMagazine = 10;
		
		animation.Stop();
	}
	
	/// <summary>
	/// Adds back the 0.5 pitch and 0.3 volume that the headshot branch in Update subtracts from the
	/// grandparent's audio, so one call after one headshot returns them to their prior values.
	/// </summary>
	public void SetFireEnable(bool e){
		GameConstants.isFireEnabled = e;
		transform.parent.parent.audio.pitch += 0.5f;
		transform.parent.parent.audio.volume += 0.3f;
	}
	
	/// <summary>
	/// Reverses StartGame and clears isGameStarted, which stops Update's gameplay branch.
	/// </summary>
	public void StopGame(){
		for(int i=0; i<transform.childCount;i++){
			transform.GetChild(i).gameObject.SetActive(false);
		}
		transform.Find("muzzle_flash").gameObject.SetActive(false);
		
		ScoreAndTimePanel.SetActive(false);
		GameConstants.isGameStarted = false;
		animation.Stop();
	}
	
	public void SetWeaponStats(float fireRate_, int bulletsPerMagazine_, float animationSpeed, string animationName){
		fireRate = fireRate_;
		bulletsPerMagazine = bulletsPerMagazine_;
		animation[animationName].speed = animationSpeed;
		
	}
	
	/// <summary>
	/// Alternates between two interstitial providers through the PlayerPrefs flag "showChartboost":
	/// 0 shows the first (mobile only) and sets 1, and 1 shows the second and sets 0. The flag
	/// flips even when nothing is shown on other platforms.
	/// </summary>
	public void DisplayAds(){
		if(PlayerPrefs.GetInt("showChartboost", 0)==0){
			if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer){
				Chartboost.CBBinding.showInterstitial(string.Empty);
			}
			PlayerPrefs.SetInt("showChartboost", 1);
		}else if(PlayerPrefs.GetInt("showChartboost", 0)==1){
			LeadBoltWrapper.LoadInterstitial();
			PlayerPrefs.SetInt("showChartboost", 0);
		}
		PlayerPrefs.Save();
	}
	
	/// <summary>
	/// Both outcomes start gameEndTimer; only success also clears isGameStarted. The screen Update
	/// opens later depends on GameConstants.isGameOver, not on this argument.
	/// </summary>
	public void GameOverWithSuccess(bool success){
		if(!gameOverWithSuccess){
			if(Application.platform == RuntimePlatform.Android){
				AdMob.showInterstitial();
			}
			// The elapsed seconds are split into minutes and seconds, and seconds past 59 carry over.
			GameConstants.survival_minutes += gameTimer.GetElapsedTime() / 60;
			GameConstants.survival_seconds += gameTimer.GetElapsedTime() % 60;
			GameConstants.survival_minutes += GameConstants.survival_seconds / 60;
			GameConstants.survival_seconds %= 60;
			
			if(success){
				GameConstants.isGameStarted = false;
				gameEndTimer.StartTimer();
			}else{
				gameEndTimer.StartTimer();
			}
				pauseButton.SetActive(false);
				gameOverWithSuccess = true;
				GameConstants.isFireEnabled = false;	
		}
	}
	
	/// <summary>
	/// Freezes the round and shows the game-over dialog. Update's isGameOver branch then counts the
	/// kills and points up on it.
	/// </summary>
	public void GameOver(){
		DisplayAds();
		gameTimer.pause();
		ScoreAndTimePanel.SetActive(false);
		
		gameOverDialog.SetActive(true);
		// Copies the HUD time text as it stands, so the dialog shows the last value Update wrote.
		gameover_text_time.text = text_time.text;
		
		transform.parent.parent.audio.Stop();
		
		text_kills.gameObject.SetActive(true);
		text_points.gameObject.SetActive(true);
		text_kills.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Level 4 ends with a stats screen instead of the mission-complete dialog. Other levels fade
	/// the complete dialog in.
	/// </summary>
	public void missionSuccessfull(){
		DisplayAds();
		
		if(GameConstants.levelNo == 4){
			gameOverDialog.SetActive(false);
			if(StatsBackground != null){
				StatsBackground.SetActive(true);
			
				text_civilians_rescued.text = GameConstants.civilianRescued + "";
				text_zombie_kills.text = GameConstants.zombie_kills + "";
				text_shots_hit.text = GameConstants.shotsHit + "";
				text_shots_fired.text =  GameConstants.shotsFired + "";
				// A zero shotsFired yields 0 instead of dividing.
				GameConstants.accuracy = GameConstants.shotsFired > 0 ? (GameConstants.shotsHit / GameConstants.shotsFired) * 100f : 0;
				text_accuracy.text = (int)GameConstants.accuracy + "%";
				// Prints minutes, then seconds padded to two digits: 3 minutes 5 seconds shows as
				// "3:05".
				text_survival_time.text = GameConstants.survival_minutes + ":"  + GameConstants.survival_seconds.ToString("00");
				for(int i=0; i<healthBars.Length;i++){
					healthBars[i].SetActive(false);
				}
				GameObject.Find("Skull").SetActive(false);
				GameConstants.SaveStats();
				
				pauseButton.gameObject.SetActive(false);
			}
			
		}else{
			gameCompleteDialog.SetActive(true);
			nextMissionButton.gameObject.SetActive(true);
			iTween.FadeTo(gameCompleteDialog, iTween.Hash("alpha",1, "time",1, "delay", 0.2f));
			
			// No next mission is offered from level 4 upward.
			if(GameConstants.levelNo >= 4){
				nextMissionButton.gameObject.SetActive(false);
			}	
		}
	}
	
	
	public void nextMissionButton_OnClick(GameObject sender){
		PlayButtonSound();
		GameConstants.isGameOver = false;
		// The pre-increment changes GameConstants.levelNo before the name is built, so level 2
		// loads "Level3" and the new scene reads 3.
		Application.LoadLevel("Level" + (++GameConstants.levelNo));
	}
	
	/// <summary>
	/// Submits the kill total saved in PlayerPrefs. If the player is not signed in, it only starts
	/// sign-in, and onSignInSucceededEventListener shows the leaderboard once sign-in succeeds.
	/// </summary>
	public void SubmitScoreButton_OnClick(GameObject sender){
		PlayButtonSound();
		
		if(GooglePlayCenterWrapper.isSignedIn()){
			GooglePlayCenterWrapper.SubmitScore (GooglePlayCenterWrapper.leaderboard_kill_board, PlayerPrefs.GetInt("totalKills"));
			GooglePlayCenterWrapper.showLeaderboard( GooglePlayCenterWrapper.leaderboard_kill_board );
		}
		else{
			GooglePlayCenterWrapper.beginSignIn();
		}
	}
	
	public void onSignInSucceededEventListener(){
		GooglePlayCenterWrapper.showLeaderboard( GooglePlayCenterWrapper.leaderboard_kill_board );
	}
	
	void OnDestroy(){
		GooglePlayCenterWrapper.onSignInSucceededEvent -= onSignInSucceededEventListener;
	}
	
	/// <summary>
	/// Ignored while already paused or after game over. Update calls it with a null sender when
	/// Escape is released.
	/// </summary>
	public void PauseButton_OnClick(GameObject sender){
		if(!GameConstants.isGamePaused && !GameConstants.isGameOver){
			if(Application.platform == RuntimePlatform.Android){
				HZInterstitialAd.show(string.Empty);
			}
			PlayButtonSound();
			GameConstants.isGamePaused = true;
			
			ScoreAndTimePanel.SetActive(false);
			gamePauseDialog.SetActive(true);
			gameTimer.pause();
			// The slow-bullet sound is stopped, not paused, while the reload sound is paused so
			// resume can continue it.
			if(audio_slowBullet.isPlaying)
				audio_slowBullet.Stop();
			
			if(audio_weaponReload.isPlaying)
				audio_weaponReload.Pause();
			
			GameObject[] areas = GameObject.FindGameObjectsWithTag("Area");
			
			foreach(GameObject area in areas)
			{
				Area areaScript = area.GetComponent<Area>();
				areaScript.Pause();
			}
			
			transform.parent.parent.audio.Pause(); 
		}
	}
	
	/// <summary>
	/// Reverses PauseButton_OnClick: resumes the timer, the reload sound, the main audio and every
	/// Area.
	/// </summary>
	public void ResumeGameButton_OnClick(GameObject sender){
		if(GameConstants.isGamePaused){
			PlayButtonSound();
			GameConstants.isGamePaused = false;
			
			ScoreAndTimePanel.SetActive(true);
			gamePauseDialog.SetActive(false);
			
			gameTimer.resume();
			audio_weaponReload.UnPause();
			transform.parent.parent.audio.Play(); 
			
			GameObject[] areas = GameObject.FindGameObjectsWithTag("Area");
			
			foreach(GameObject area in areas)
			{
				Area areaScript = area.GetComponent<Area>();
				areaScript.Resume();
			}
		}
	}
	
	/// <summary>
	/// Before leaving for the main menu, it increments two launch counters in PlayerPrefs and saves
	/// them.
	/// </summary>
	public void HomeButton_OnClick(GameObject sender){
		PlayButtonSound();
		
		LoadingBackground.SetActive(true);
		
		GameConstants.Reset();
		
		/// ADS COUNTER
		PlayerPrefs.SetInt("ad_flag", PlayerPrefs.GetInt("ad_flag",0)+1);
		
		/// RATEUS COUNTER
		PlayerPrefs.SetInt("rateus", PlayerPrefs.GetInt("rateus",0)+1);
		
		PlayerPrefs.Save();
		
		if(Application.platform == RuntimePlatform.Android){
			FlurryAgent.Instance.logEvent("Maine Menu Button Click");
		}
		
		Application.LoadLevel("MainMenu");
	}
	
	/// <summary>
	/// Reset runs before the health restore, so the round restarts with the health captured in
	/// Start rather than whatever Reset leaves.
	/// </summary>
	public void RestartButton_OnClick(GameObject sender){
		PlayButtonSound();
		LoadingBackground.SetActive(true);
		GameConstants.Reset();
		
		if(Application.platform == RuntimePlatform.Android){
			FlurryAgent.Instance.logEvent("Replay Button Click ");
		}
		
		GameConstants.health = GameConstants.previousHealth;
		Application.LoadLevel(Application.loadedLevel);
	}
	
	
	
	public void SetTotalKills(int kills){
		// Each kill adds 30 times the weapon's point value, then the total is saved right away so
		// it survives quitting mid-round. The kills argument only updates the label.
		GameConstants.totalPoints += 30 * GameConstants.SelectedWeaponPoints;
		// Saves GameConstants.totalKills as it stands; this method does not change it. With
		// SelectedWeaponPoints 3, each call adds 90 points.
		PlayerPrefs.SetInt("totalKills", GameConstants.totalKills);
		PlayerPrefs.SetInt("points", GameConstants.totalPoints);
		PlayerPrefs.Save();
		
		text_kills.text = string.Empty+kills;
		text_points.text = string.Empty + GameConstants.totalPoints;
	}
	
	public void setPointsText(int p){
		text_points.text = p + "";
	}
	
	/// <summary>
	/// With healthHitOffset 1, each call hides healthBars[health] and then decrements health. At
	/// health 0 it hides HealthBar1 and goes to -1, and only the next call, seeing -1, sets
	/// isGameOver and starts gameEndTimer.
	/// </summary>
	public void DoDamage(){
		healthHitOffset--;
		if(healthHitOffset <= 0){
			healthHitOffset = 1;
			Debug.Log("Health " + GameConstants.health + "   " + healthBars.Length);
			if (GameConstants.health >= 0) {
				healthBars[GameConstants.health].SetActive(false);
			} else {
				GameConstants.isGameOver = true;
				gameEndTimer.StartTimer();
			}
			GameConstants.health--;
		}
	}
	
	
	/// <summary>
	/// Called by iTween when the shake ends. It puts the grandparent back at previousPosition.
	/// </summary>
	public void resetPosition(){
		transform.parent.parent.localPosition = previousPosition;
	}
	
	/// <summary>
	/// Shakes the grandparent by 1 unit in x and 0.4 in y, in world space. When the shake ends,
	/// iTween calls resetPosition on this object.
	/// </summary>
	public void shakeHelicopter(){
		iTween.ShakePosition(transform.parent.parent.gameObject, iTween.Hash("x", 1f, "y", 0.4f, "islocal", false, "oncomplete", "resetPosition", "oncompletetarget", this.gameObject));
	}
	
	void Update(){
		// Runs once per end of round: the timer's result picks the screen, and Stop keeps it from
		// firing again.
		if(gameEndTimer.Toggle()){
			if(GameConstants.isGameOver)
				GameOver();
			else if(!GameConstants.isGameOver)
				missionSuccessfull();
			
			gameEndTimer.Stop();
		}
		
		if( GameConstants.isGameStarted && !GameConstants.isGameOver && !(GameConstants.isGamePaused)){
			if(Input.GetKeyUp(KeyCode.Escape)){
				PauseButton_OnClick(null);
			}
			
			// Splits elapsed seconds into the minutes field and the seconds within the current
			// minute.
			int i = gameTimer.GetElapsedTime();
			
			if(i % 60 == 0)
				minutes = i/60;
			
			i %= 60;
			
			// This adds a leading zero to minutes under 10 and pads the seconds, so 65 s shows
			// as "01:05".
			if(minutes < 10){
				text_time.text = "0"+minutes+":"+i.ToString("00");
			}else{
				text_time.text = string.Empty+minutes+":"+i.ToString("00");
			}
			
			// Fades the damage overlay by 0.02 alpha per frame, so a full overlay fades out in 50
			// frames.
			damage.renderer.material.color = new Color(1F,1F,1F, damage.renderer.material.color.a - 0.02F);
			
			if(GameConstants.isFireEnabled && ! isReloading){
				// Aims through the viewport centre, where the crosshair is drawn.
				ray = Camera.main.ViewportPointToRay(new Vector3(0.5F, 0.5F, 0));
				
				isFiring = false;
				
				// Dispatches each touch by phase. Stationary touches reach no handler here, which
				// is why the next loop checks the fire button separately.
				foreach (Touch touch in Input.touches)
				{
					if (touch.phase == TouchPhase.Began)
						OnTouchDown(touch.position);
					
					if (touch.phase == TouchPhase.Moved)
						OnTouchMoved(touch.position);
					else if (touch.phase == TouchPhase.Ended)
						OnTouchUp(touch.position);
				}
				
				// Any touch held on the fire button, including one that has not moved, keeps
				// firing on this frame.
				for (int touchIndex = 0; touchIndex < Input.touchCount; touchIndex++) {
					Touch touch = Input.GetTouch(touchIndex);
					if(isInBounds(fireButtonRect, touch.position)){
						isFiring = true;
					}
				}
				
				// Off mobile, the mouse and Space feed the same handlers. With no button held,
				// OnTouchUp runs every frame and keeps the normal fire texture.
				if(Application.platform != RuntimePlatform.Android && Application.platform != RuntimePlatform.IPhonePlayer){
					if (Input.GetMouseButtonDown(0) || Input.GetKey(KeyCode.Space)) {
						OnTouchDown(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
					} else if (Input.GetMouseButton(0)) {
						OnTouchMoved(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
					}else{
						OnTouchUp(new Vector2(Input.mousePosition.x, Input.mousePosition.y));
					}
				}
				// A shot is taken only once Time.time passes nextFire. With fireRate 0.15, a shot
				// at 10.00 blocks the next until after 10.15.
				if (isFiring && (totalBullets + bulletsPerMagazine) > 0) {
					if (Time.time > nextFire) {
						GameConstants.shotsFired += 1;
						nextFire = Time.time + fireRate;
						// The count drops before the check, so a full 30-round magazine spawns 29
						// bullets and the 30th trigger pull starts the reload.
						bulletsPerMagazine = bulletsPerMagazine - 1;
						
						if (bulletsPerMagazine <= 0) {
							if((totalBullets + bulletsPerMagazine) > 0){
								isReloading = true;
								// Reloading forces the unzoomed field of view.
								Camera.main.fieldOfView = 60;
								animation.Play("Reload");
								muzzleFlash.animation.Stop();
								muzzleFlash.SetActive(false);
								isFiring = false;
								
								sound_reloadWeapon1 = (AudioClip)Resources.Load("Sound/"+GameConstants.SelectedWeaponName+"Reloading", typeof(AudioClip));
								
								audio_weaponReload.Stop();
								audio_weaponReload.clip = sound_reloadWeapon1;
								audio_weaponReload.PlayDelayed(0.15f);	
							}
							
	
						} else {
							// Restores the normal speed in case the previous shot was a headshot
							// that set it to 0.
							bulletSpeed = 130;
							if (!animation.isPlaying) {
								animation.Play("Single_Shot");
							}
							sparkAnimator.particleEmitter.emit = true;
							// Each clone gets its Bullet component at runtime, and the headshot
							// path below drives it through setTargetObject and showCamera.
							GameObject bullet = (GameObject) Instantiate(prefab_bullet, nosel.transform.position, nosel.transform.rotation);
							bullet.AddComponent<Bullet>();
							bullet.SetActive(true);
							Bullet b =bullet.GetComponent<Bullet>();
							// The muzzle flash plays only when unzoomed and not already playing.
							if(!muzzleFlash.animation.isPlaying && Camera.main.fieldOfView == 60){
								if(!muzzleFlash.activeSelf){
									muzzleFlash.SetActive(true);
								}
								muzzleFlash.animation.Play();
							}
							
							if (Physics.Raycast (ray, out hit, Mathf.Infinity)){
								if(hit.collider != null){
									
									GameObject particles = null;
									
									// Picks an impact effect by the surface's tag. Each effect
									// faces the muzzle and is destroyed after 2 s.
									if(hit.collider.tag == "Dirt"){
										particles = (GameObject) Instantiate(Resources.Load("Models/BulletImpacts/Resources/effects/impactDirt"), hit.point, Quaternion.Euler(hit.normal));
									}else	
									
									if(hit.collider.tag == "Steel" || hit.collider.tag == "Vehicle"){
										particles = (GameObject) Instantiate(Resources.Load("Models/BulletImpacts/Resources/effects/impactMetal"), hit.point, 
											Quaternion.Euler(transform.TransformDirection(transform.position)));
									}else 
									
									if(hit.collider.tag == "Water"){
										particles = (GameObject) Instantiate(Resources.Load("Models/BulletImpacts/Resources/effects/impactWater"), hit.point, Quaternion.Euler(hit.normal));
									}else
									
									if(hit.collider.tag == "Brick"){
										particles = (GameObject) Instantiate(Resources.Load("Models/BulletImpacts/Resources/effects/impactConcrete"), hit.point, Quaternion.Euler(hit.normal));
									}
									
									if(particles != null) {
										particles.transform.LookAt(nosel);
										particles.particleSystem.Play();
										Destroy(particles, 2f );
									}
									
									
									Zombie z = null;
									// Zombies are found by the root's tag. Every zombie hit counts
									// toward shotsHit, whether head or body.
									if(hit.collider.transform.root.tag == "Zombie"){
										z = hit.collider.transform.root.GetComponent<Zombie>();
										GameConstants.shotsHit += 1;
										if(hit.collider.name.Contains("Head")){
											// The first headshot on a zombie not yet hit locks it,
											// disables firing, stops the bullet and hands it the
											// head as its target. It also lowers the music pitch
											// and volume, which SetFireEnable later raises again.
											// The bullet is not destroyed on this path.
											if(!z.isHit && !z.isHeadshotLocked){
												GameConstants.isFireEnabled = false;
												z.isHeadshotLocked = true;
												bulletSpeed = 0;
												b.setTargetObject(hit.collider.gameObject);
												b.showCamera();
												transform.parent.parent.audio.pitch -= 0.5f;
												transform.parent.parent.audio.volume -= 0.3f;
											}
											audio_slowBullet.PlayOneShot(sound_slowBullet);
										}else{
											// Body shots destroy the bullet. A zombie not yet hit
											// loses health and sprays blood.
											Destroy(bullet);
											if(!z.isHit){
												z.decreaseHealth();
												
												particles = (GameObject) Instantiate(Resources.Load("Models/BulletImpacts/Resources/effects/impactBlood"), hit.point, Quaternion.Euler(hit.normal));
												particles.transform.LookAt(nosel);
												particles.particleSystem.Play();
												Destroy(particles, 2f );
											}
											audio.PlayOneShot(sound_fire);
										}
									}else {
										if(hit.collider.tag == "Civilian"){
											// A Civilian component is read from the hit collider
											// itself, not from its root as with zombies.
											Civilian c = hit.collider.GetComponent<Civilian>();
											Destroy(bullet);
											if(!c.isHit){
												c.decreaseHealth();
												particles = (GameObject) Instantiate(Resources.Load("Models/BulletImpacts/Resources/effects/impactBlood"), hit.point, Quaternion.Euler(hit.normal));
												particles.transform.LookAt(nosel);
												particles.particleSystem.Play();
												Destroy(particles, 2f );
											}
											audio.PlayOneShot(sound_fire);
										}else{
											if(hit.collider.tag == "Barrel"){
												JetF16 barrel = hit.collider.GetComponent<JetF16>();
												// The barrel decides through DoDamage whether this
												// shot destroys it. If it does, a detonator with
												// force power 1500 and radius 15 is spawned at the
												// hit point.
												if(barrel.DoDamage()){
													GameObject go = (GameObject) Instantiate(Detonators[0], hit.point, hit.transform.rotation);
													go.GetComponent<DetonatorForce>().power = 1500;
													go.GetComponent<DetonatorForce>().radius = 15;
													audio.PlayOneShot(sound_explosion1);
												}
												Destroy(bullet);
												audio.PlayOneShot(sound_fire);
											}else{
												audio.PlayOneShot(sound_fire);
												// On any other surface, the bullet lives for 2 s
												// before it is removed.
												Destroy(bullet, 2f );
											}
											
										}
									}
								} 
								
								// Destroy takes effect at the end of the frame, so bullets marked
								// for destruction above still get their aim and velocity here.
								SetWeaponPosition(bullet, hit.point, bulletSpeed);
							} else {
								audio.PlayOneShot(sound_fire);
								// On a miss, the shot aims 40 units along the ray and the bullet
								// is removed.
								SetWeaponPosition(bullet, ray.GetPoint(40), bulletSpeed);
								Destroy(bullet);
							}
						}
					}
				}else{
					sparkAnimator.particleEmitter.emit = false;
				}
			}
		}else if(GameConstants.isGameOver){
			// Kills rise by one per frame until they reach the total.
			if (killCount < GameConstants.totalKills){
				killCount++;
				gameover_text_kills.text = killCount + "";
				
			}
			
			// Points rise by a step chosen from the total: 10 up to 100, 15 up to 200, 30 up to
			// 300, 40 up to 1000, 60 up to 2000, and 300 above. A total of 1500 fills in 25
			// frames, and a click jumps both counters to their totals.
			if(pointsCount < GameConstants.totalPoints && gameOverDialog.activeSelf){
	
					if (Input.GetMouseButtonDown(0)) {
						pointsCount = GameConstants.totalPoints;
						killCount =  GameConstants.totalKills;
					}else if(GameConstants.totalPoints <= 100){
						pointsCount +=10;
					}else{
						if(GameConstants.totalPoints > 2000){
							pointsCount +=300;
						}else{
							if(GameConstants.totalPoints > 1000){
								pointsCount +=60;
							}else{
								if(GameConstants.totalPoints > 300){
									pointsCount +=40;
								}else{
									if(GameConstants.totalPoints > 200){
										pointsCount +=30;
									}else{
										pointsCount +=15;
									}
								}
							}
						}
					}
					audio.PlayOneShot(sound_scoreCounter);
					gameover_text_points.text = pointsCount + "";
			}else{
				gameover_text_points.text = GameConstants.totalPoints + "";
			}
		}
	}
	
	/// <summary>
	/// Handles a press: the zoom button toggles zoom, the fire button starts firing if rounds
	/// remain, a press outside all buttons records where a drag starts, and the reload button
	/// starts a reload.
	/// </summary>
	void OnTouchDown (Vector2 touch) {
		if (isInBounds(zoomButtonRect, touch)) {
			isZoom = !isZoom;
						
			if (isZoom) { Camera.main.fieldOfView = 20; }
			else { Camera.main.fieldOfView = 60; }
		}
		if (isInBounds(fireButtonRect, touch) || Input.GetKey(KeyCode.Space)) {
			if ((totalBullets + bulletsPerMagazine) > 0 ) {
				isFiring = true;
				fireButton = fireButtonPressed;
			}
		}else if(isInBounds(fireButtonRect, touch) == false && isInBounds(zoomButtonRect, touch) == false && isInBounds(reloadButtonRect, touch) == false){
		    sx = touch.x;
            sy = touch.y;
		}else if(isInBounds(reloadButtonRect, touch) ||Input.GetKey(KeyCode.Space)){
			isReloading = true;
			Camera.main.fieldOfView = 60;
			animation.Play("Reload");
			muzzleFlash.animation.Stop();
			muzzleFlash.SetActive(false);
			isFiring = false;
			
			sound_reloadWeapon1 = (AudioClip)Resources.Load("Sound/"+GameConstants.SelectedWeaponName+"Reloading", typeof(AudioClip));
			
			audio_weaponReload.Stop();
			audio_weaponReload.clip = sound_reloadWeapon1;
			audio_weaponReload.PlayDelayed(0.15f);
		}
	}
	
	/// <summary>
	/// First picks the crosshair from what the centre ray currently hits, then, for drags outside
	/// the fire and zoom buttons, turns the view by the movement since the last position.
	/// </summary>
	void OnTouchMoved (Vector2 touch) {

		selectedCrosshair = crosshair;
		if (Physics.Raycast (ray, out hit, Mathf.Infinity) && hit.collider != null){
			if(hit.collider.transform.root.tag == "Zombie"){
				Zombie z = hit.collider.transform.root.GetComponent<Zombie>();
				if(z && !z.isHit){
					selectedCrosshair = crosshair2;
				}
			}else {
				if(hit.collider.tag == "Civilian"){
					Civilian c = hit.collider.GetComponent<Civilian>();
					if(c && !c.isHit){
						selectedCrosshair = crosshair3;
					}
				}
			}
		}
			
		if(isInBounds(fireButtonRect, touch) == false && isInBounds(zoomButtonRect, touch) == false){
			fireButton = fireButtonNormal;
			// The delta from the last stored position, which is restored at the end of this branch
			// for the next move.
			sx = touch.x - sx;
            sy = touch.y - sy;
			
			maxOffsetX += sx;
			maxOffsetY += sy;
			
			
			// Unzoomed, 5 pixels of drag give 1 degree, so a 50-pixel drag turns 10 degrees;
			// zoomed, it takes 10 pixels. At exactly 30 degrees of field of view neither branch
			// runs.
			if(Camera.main.fieldOfView > 30)
			{
				rotationX = transform.parent.parent.localEulerAngles.y + sx / 5;
				rotationY += sy/5;
			}
			else if(Camera.main.fieldOfView < 30)
			{
				rotationX = transform.parent.parent.localEulerAngles.y + sx / 10;
				rotationY += sy/10;
			}
			
			rotationY = Mathf.Clamp(rotationY, -80, 70);
			
			// Pitch is negated because a positive x euler angle tilts the view downward.
			transform.parent.parent.localEulerAngles = new Vector3(-rotationY, rotationX, 0);
			
			if(maxOffsetX<-190)
			{
				maxOffsetX = -190;	
			}else if(maxOffsetX>370)
			{
				maxOffsetX = 370;	
			}
			
			if(maxOffsetY>110)
			{
				maxOffsetY = 110;
			}else if(maxOffsetY<-330)
			{
				maxOffsetY = -330;
			}
			
			sx = touch.x;
            sy = touch.y;
		}else if(isInBounds(fireButtonRect, touch)){
			isFiring = true;
		}
	}
	
	/// <summary>
	/// Releasing anywhere restores the unpressed fire button texture.
	/// </summary>
	void OnTouchUp (Vector2 touch) {
		fireButton = fireButtonNormal;
	}
	
	/// <summary>
	/// Turns the muzzle toward the target and launches the bullet along the muzzle's forward axis:
	/// with a speed of 130, the bullet moves 130 units per second toward the target. The bullet
	/// itself faces the shared hit.point.
	/// </summary>
	void SetWeaponPosition(GameObject bullet, Vector3 hitPoint, float bulletSpeed){
		nosel.LookAt(hitPoint);
		
		if(bullet != null){
			bullet.transform.LookAt(hit.point); 
			bullet.rigidbody.velocity = nosel.TransformDirection(new Vector3(0,0,bulletSpeed));
		}
	}
	
	/// <summary>
	/// Draws the HUD only during live play. During a headshot, isFireEnabled is false and the HUD
	/// is hidden.
	/// </summary>
	void OnGUI () {
		if(!LoadingBackground.activeSelf && !GameConstants.isGamePaused && !GameConstants.isGameOver && GameConstants.isFireEnabled && GameConstants.isGameStarted){
			GUI.DrawTexture(crossHairRect, selectedCrosshair);
			GUI.DrawTexture(fireButtonRect, fireButton);
			GUI.DrawTexture(zoomButtonRect, zoomButton);
			GUI.DrawTexture(reloadButtonRect, reloadButton);
		}
	}

	private bool isInBounds(Rect rect, Vector2 position) {
		// Touch and mouse y count up from the bottom, while GUI rects count from the top: with a
		// screen height of 720, a touch at y 100 is tested at 620.
		Vector2 p = new Vector2(position.x, Screen.height - position.y);
		return rect.Contains(p);
    }
	
	/// <summary>
	/// Clones the scene's Timer object at the origin and sets its duration.
	/// </summary>
	private Timer CreateTimer(int delay_){
		GameObject go = (GameObject) Instantiate(prefab_timer, Vector3.zero, Quaternion.identity);
        Timer timer = go.GetComponent<Timer>();
        
		timer.SetTimeDuration(delay_);
		return timer;
	}
	private void PlayButtonSound(){
		audio.PlayOneShot(sound_buttonClick);
	}
	
	void OnApplicationQuit(){
		// Ends the analytics session when the application quits.
		FlurryAgent.Instance.onEndSession();
	}
}
