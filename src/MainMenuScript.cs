using UnityEngine;
using System.Runtime.InteropServices;

public class MainMenuScript:MonoBehaviour
{

	public GameObject LoadingBg; 

	private int index = 1, missionIndex = 1;

	[DllImport ("__Internal")]
	private static extern void sendMail(string subject);
 
	private AudioClip sound_mainMenu,
	sound_buttonClick;
	private AudioSource audio_button;
	
	 
	private GameObject ratingDialog;
	private DialogButton button_likeit,button_notnow,button_bug; 
		

	private AndroidJavaClass exitClass;
	private AndroidJavaObject exitClassObject;
	
 
	private GameObject MenuSelectionGUI;
	private GameObject lockedMissionDialog;

	public GameObject[] levelArray,briefArray;
	
	private GameObject selectedLevel,selectedMission;
	
	public GameObject WeaponSelectionScene;
	private GameObject  MainMenuScene;
	

	private GameObject StatsBackground;
	
	
	TextMesh text_shots_fired,
			 text_shots_hit,
			 text_accuracy,
			 text_survival_time,
			 text_civilians_rescued,
			 text_zombie_kills;

	private GameObject PlayButton,
	MoreButton,
	RateButton,
	StatsButton;
		
	
	void OnApplicationQuit()
	{
   
		
		
		
		Debug.Log(  "   *****   Unity3D :     OnApplicationQuit()    called"); 
		
		
		#if !UNITY_EDITOR 
		FlurryAgent.Instance.onEndSession(); 
		#endif
	} 
	
	
	void Start () 
	{   
		

		GameConstants.CurrentLevel = 1;
		GameConstants.Reset();
		GameConstants.ResetHealth();
		
		PlayerPrefs.SetInt("l1m1",1); 
		PlayerPrefs.SetInt("l2m1",1); 
		PlayerPrefs.SetInt("l3m1",1); 
		
		PlayerPrefs.SetString("selectedLevel","Level1");
		
	

		MainMenuScene = GameObject.Find("MainMenu");
		
		WeaponSelectionScene.SetActive(false);

		PlayButton = GameObject.Find("PlayButton");
		PlayButton.GetComponent<DialogButton>().TouchDown_Click_Event += playButton_OnClickListener;
		
		MoreButton = GameObject.Find("MoreButton");
		MoreButton.GetComponent<DialogButton>().TouchDown_Click_Event += moreButton_OnClickListener;
		
		RateButton = GameObject.Find("RateUsButton");
		RateButton.GetComponent<DialogButton>().TouchDown_Click_Event += RateusButton_OnClickListener;
		
		StatsButton = GameObject.Find("StatsButton");
		StatsButton.GetComponent<DialogButton>().TouchDown_Click_Event += statsButton_OnClickListener;
		
		GameObject.Find("AchievementButton").GetComponent<DialogButton>().TouchDown_Click_Event += AchievementButton_OnClickListener;
		GameObject.Find("FeedbackButton").GetComponent<DialogButton>().TouchDown_Click_Event += feedbackButton_OnClickListener;
		GameObject.Find("StoreButton").GetComponent<DialogButton>().TouchDown_Click_Event += storeButton_OnClickListener;
		
		for(int i = 0; i < levelArray.Length; i++)
		{
			levelArray[i].transform.GetChild(0).GetComponent<DialogButton>().TouchDown_Click_Event += levelSelectionButton_OnClickListener;
			foreach(DialogButton mission in levelArray[i].transform.GetChild(2).GetComponentsInChildren<DialogButton>(true))
			{
				mission.TouchDown_Click_Event += missionSelectionButton_OnClickListener;
			}
		}
		selectedLevel = levelArray[0];
		selectedMission = selectedLevel.transform.GetChild(2).GetChild(0).gameObject;
		
		lockedMissionDialog = GameObject.Find("LockedMissionDialog");
		lockedMissionDialog.SetActive(false);
		
		
		GooglePlayCenterWrapper.onSignInSucceededEvent += onSignInSucceededEventListener;
		
		MenuSelectionGUI = GameObject.Find("MenuSelectionGUI");
		MenuSelectionGUI.SetActive(true);
		
		sound_buttonClick  = (AudioClip)Resources.Load("Sound/Button Click2", typeof(AudioClip));
			
		audio_button =  GameObject.Find("Sounds").AddComponent<AudioSource>();
		audio_button.clip 		  = sound_buttonClick ;
		audio_button.playOnAwake  = false;
		audio_button.Stop();
		audio_button.loop         = false; 
		audio_button.volume       = 1.0f;
		audio_button.rolloffMode = AudioRolloffMode.Linear;
	 
		
		StatsBackground = GameObject.Find("StatsBackground");
		GameObject.Find("StatsBackButton").GetComponent<DialogButton>().TouchDown_Click_Event += statsBackButton_OnClickListener;
		 
		
		text_accuracy = GameObject.Find("Accuracy").GetComponent<TextMesh>();
		text_civilians_rescued = GameObject.Find("CivilianRescued").GetComponent<TextMesh>();
		text_zombie_kills = GameObject.Find("Kills").GetComponent<TextMesh>();
		text_shots_fired = GameObject.Find("ShotsFired").GetComponent<TextMesh>();
		text_shots_hit = GameObject.Find("ShotsHit").GetComponent<TextMesh>();
		text_survival_time = GameObject.Find("SurvivalTime").GetComponent<TextMesh>();
		
		
		
		text_shots_fired.text = "" + PlayerPrefs.GetInt("shotsFired",0) + "";
		text_shots_hit.text = "" + PlayerPrefs.GetInt("shotsHit",0) + "";
		text_accuracy.text = "" + PlayerPrefs.GetInt("accuracy",0) + "%";
		text_civilians_rescued.text = "" + PlayerPrefs.GetInt("civilianRescued",0) + "";
		text_survival_time.text = "" + PlayerPrefs.GetInt("minutes",0) +":" +  PlayerPrefs.GetInt("seconds",0).ToString("00") + "";
		text_zombie_kills.text = "" +  PlayerPrefs.GetInt("zombie_kills",0) +  "";
		
		
		StatsBackground.SetActive(false);





  
		AdNetworkID_Android.LoadAdNetworks();
		
		
		ratingDialog = GameObject.Find("RatingDialog");
		ratingDialog.SetActive(false);
		
		// Rate us code
		if(PlayerPrefs.GetInt("rateus",0) == 1)
		{  	  
	  	     
			ratingDialog.SetActive(true);
			
			GameObject.Find("button_likeit").GetComponent<DialogButton>().TouchDown_Click_Event += likeItButton_OnClickListener;
			GameObject.Find("button_notnow").GetComponent<DialogButton>().TouchDown_Click_Event += notNowButton_OnClickListener;
			GameObject.Find("button_bug").GetComponent<DialogButton>().TouchDown_Click_Event += bugButton_OnClickListener;
			
			EnableButtons(false);
			
			
		}
		
	 
		if(PlayerPrefs.GetInt("rateus",0) == 2)
		{
			PlayerPrefs.SetInt("rateus",0);
	 		 
		}
		
		
		PlayerPrefs.Save();
		// Rate us code end
		
		
		
		

#if(UNITY_ANDROID)
 
		if(Application.platform == RuntimePlatform.Android)
		{ 
			exitClass = new AndroidJavaClass("com.unity.exitdialog.MainActivity");
			exitClassObject = exitClass.CallStatic<AndroidJavaObject>("instance");
			exitClassObject.Call("CreateExitDialog");
		}
 
#endif
		
	}
	
	
	public void statsButton_OnClickListener(GameObject obj)
	{
		StatsBackground.SetActive(true);

		PlayButtonSound();
		
 

		StatsButton.SetActive(false);
		PlayButton.SetActive(false);
		RateButton.SetActive(false);
		MoreButton.SetActive(false);
		 

	}
	
 
	
	

	private void statsBackButton_OnClickListener(GameObject sender)
	{
		PlayButtonSound();
		 

		StatsBackground.SetActive(false);
		StatsButton.SetActive(true);
		PlayButton.SetActive(true);
		RateButton.SetActive(true);
		MoreButton.SetActive(true);

 
	}
	
	private void AchievementButton_OnClickListener(GameObject sender)
	{  
		
		
		PlayButtonSound();
		if (GooglePlayCenterWrapper.isSignedIn())
		{
			GooglePlayCenterWrapper.showAcievements();
			
			Debug.Log( " Unity *** showLeaderboard   " ); 
			
		}
		else{
			GooglePlayCenterWrapper.beginSignIn();
			
			Debug.Log( "Unity ***  Signing In "); 
			
		}
		
	}
	
	
	
	
	private void levelSelectionButton_OnClickListener(GameObject sender)
	{
		PlayButtonSound();
		
		selectedLevel.transform.GetChild(0).gameObject.SetActive(true);
		selectedLevel.transform.GetChild(1).gameObject.SetActive(false);
		selectedLevel.transform.GetChild(2).gameObject.SetActive(false);
		
		briefArray[index-1].SetActive(false);
		
		sender.transform.parent.GetChild(0).gameObject.SetActive(false);
		sender.transform.parent.GetChild(1).gameObject.SetActive(true);
		sender.transform.parent.GetChild(2).gameObject.SetActive(true);
		
		
		selectedLevel = sender.transform.parent.gameObject;
		
		
		index = selectedLevel.transform.GetChild(0).GetComponent<DialogButton>().Tagging;
		briefArray[index-1].SetActive(true);
		
		
		PlayButtonSound();
	}
	
	
	
	private void missionSelectionButton_OnClickListener(GameObject sender)
	{
		PlayButtonSound();
		
		
		int missionIndex = sender.GetComponent<DialogButton>().Tagging;
	
		if(PlayerPrefs.GetInt("l" + index + "m" + missionIndex) == 1)
		{			
			GameConstants.missionNo = missionIndex;
			GameConstants.levelNo = index;
		
			selectedMission.GetComponent<DialogButton>().Normal();
			sender.GetComponent<DialogButton>().Selected();	
			selectedMission = sender;
		}
		else
		{
			sender.GetComponent<DialogButton>().Normal();		
			lockedMissionDialog.SetActive(true);
			
			GameObject[] buttons = GameObject.FindGameObjectsWithTag("Button");
			for(int i =0 ; i < buttons.Length;i++)
			{				 
				 buttons[i].GetComponent<DialogButton>().SetActive(false); 
				
			}
		}
		
		
		
		
	} 
	
	
	public void likeItButton_OnClickListener(GameObject sender)
	{ 
	
		PlayButtonSound();
		PlayerPrefs.SetInt("rateus",-1);
		PlayerPrefs.Save();
		ratingDialog.SetActive(false);
		Application.OpenURL("market://details?id=" + AdNetworkID_Android.PACKAGE_NAME);
	
		EnableButtons(true);
		FlurryAgent.Instance.logEvent("Like It Button Click");

	}
	
	public void RateusButton_OnClickListener(GameObject sender)
	{ 
	
		if(Application.platform == RuntimePlatform.Android || Application.platform == RuntimePlatform.IPhonePlayer)
		{
	 	
			PlayButtonSound();
			Application.OpenURL("market://details?id=" + AdNetworkID_Android.PACKAGE_NAME);
			
		}
	}
	
		 
 
	
	public void onSignInSucceededEventListener()
	{
	 	PlayButtonSound();
	  	GooglePlayCenterWrapper.showLeaderboard(GooglePlayCenterWrapper.leaderboard_kill_board); 
	} 
	
	void OnDestroy()
	{
		GooglePlayCenterWrapper.onSignInSucceededEvent -= onSignInSucceededEventListener;
	}
	
	public void notNowButton_OnClickListener(GameObject sender)
	{
 		 		
		PlayButtonSound();
		ratingDialog.SetActive(false);
		EnableButtons(true);
		PlayerPrefs.SetInt("rateus",0);
		PlayerPrefs.Save();
		FlurryAgent.Instance.logEvent("Not Now Button Click");
		
		
	}
	public void bugButton_OnClickListener(GameObject sender)
	{
		
		
		PlayButtonSound();
		ratingDialog.SetActive(false);
		EnableButtons(true);
		SendFeedbackMail();
		PlayerPrefs.SetInt("rateus",0);
		PlayerPrefs.Save();
		FlurryAgent.Instance.logEvent("Bug Button Click ");
	}
	
	

	public void EnableButtons(bool val)
	{
		GameObject.Find("PlayButton").GetComponent<DialogButton>().SetActive(val);
		GameObject.Find("MoreButton").GetComponent<DialogButton>().SetActive(val);
		GameObject.Find("StoreButton").GetComponent<DialogButton>().SetActive(val);
 
	}


	void Update()
	{
	
		//For Android back button       
		if (Input.GetKeyUp(KeyCode.Escape) && Application.platform == RuntimePlatform.Android)
		{ 
			
			if (MenuSelectionGUI.activeSelf == true ) 
			{	 
			
				if(ratingDialog != null && !StatsBackground.activeSelf)
				{
				
					if(ratingDialog.activeSelf)
					{
						notNowButton_OnClickListener(ratingDialog);
					}
					else{
						
						if(Utils.isInternetConnected())
						{
							exitClassObject.Call("ShowExitDialog");
							HZInterstitialAd.show("menu");
						}
						else
						{
							exitClassObject.Call("ShowExitDialog");
						}	
							
					}
					
				}
				else if(StatsBackground.activeSelf == true)
				{
					statsBackButton_OnClickListener(null);
				}
				else
				{
					
				 
						if(Utils.isInternetConnected())
						{
							exitClassObject.Call("ShowExitDialog");
							HZInterstitialAd.show("menu");
						}
						else
						{
							exitClassObject.Call("ShowExitDialog");
						}	
					
					
					
				}
					
				
				
				
			} 
			else if(lockedMissionDialog != null && lockedMissionDialog.activeSelf)
			{
				lockedMissionDialog.SetActive(false);
				GameObject[] buttons = GameObject.FindGameObjectsWithTag("Button");
				for(int i =0 ; i < buttons.Length;i++)
				{
					buttons[i].GetComponent<DialogButton>().SetActive(true);
				}
			}
			else
			{
				
				backButton_OnClickListener(null); 	
				
				
			}
			
		}
	}
	

	private void playButton_OnClickListener(GameObject obj)
	{
		PlayButtonSound();
 		MenuSelectionGUI.SetActive(false);
		MainMenuScene.SetActive(false);
 		WeaponSelectionScene.SetActive(true);
        
        

		PlayButtonSound();
	
	}
	
	private void storeButton_OnClickListener(GameObject sender)
	{
		PlayButtonSound();
 	 
		
	}
	
	private void backButton_OnClickListener(GameObject sender)
	{
		MenuSelectionGUI.SetActive(true);
		PlayButtonSound();
		
	}
	

	private void moreButton_OnClickListener(GameObject obj)
	{
		
		PlayButtonSound();  
		Application.OpenURL(AdNetworkID_Android.MORE_APPS_URL);
		FlurryAgent.Instance.logEvent("More Button Clicked ");
	}
	
 	
	
	private void feedbackButton_OnClickListener(GameObject obj)
	{
		
		PlayButtonSound();  
		SendFeedbackMail();
		FlurryAgent.Instance.logEvent("Feedback Button Clicked");
	}
	
 
	
	 
	  
	
	public void SendFeedbackMail()
	{   
		#if UNITY_IPHONE
#elif UNITY_ANDROID

		AndroidJavaClass emailObj = new AndroidJavaClass("com.oas.emailcompose.EmailActivity");
		AndroidJavaObject emailObjObject = emailObj.CallStatic<AndroidJavaObject>("instance");
		emailObjObject.Call("sendEmail",new object[]{"Sniper Shooting Zombies 3D", "com.melmeno.sniper.shooting.zombie", "1.3", "feedback@elvetix.com"});
		
		 
#endif
	}  
	
	
	
	void PlayButtonSound()
	{ 
 		audio_button.PlayOneShot(sound_buttonClick);
	}
	
}
