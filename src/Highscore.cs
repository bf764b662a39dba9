/*
 * Runs the Android layer around the game: a native dialog and toast bridge through a Java
 * singleton, ads through the AdMob controller, and score submission and leaderboard display
 * through Google Play Games. Start sets up the Java object and the ad listeners. Each frame,
 * Update then calls GameApiAndroid, which uses pre_game as a latch: the interstitial is preloaded
 * while Global.typeGame is below 5, and is shown once when it reaches 5, when the Play connection
 * is made and the score sent. Escape opens a three-button dialog whose answers arrive in
 * pressedPositive, pressedNegative and pressedNeutral. ConnectSubmitScore adds the Play listeners
 * once and OnDestroy removes them.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;
using UnityEngine.UI;
using TMPro;

public class Highscore : MonoBehaviour
{
	/// <summary>
	/// Used for every submit, top-score load and leaderboard lookup in this class.
	/// </summary>
	private const string LEADERBOARD_ID = "YOUR_LEADERBOARD_ID";
	/// <summary>
	/// Static events raised with the incoming tag before each button handler does its own work, so
	/// subscribers run first.
	/// </summary>
	public static event Action<string> pressedPositiveEvent;
	public static event Action<string> pressedNegativeEvent;
	public static event Action<string> pressedNeutralEvent;
	private const string MY_BANNERS_AD_UNIT_ID = "ca-app-pub-0000000000000000/0000000000";
	private const string MY_INTERSTISIALS_AD_UNIT_ID = "ca-app-pub-0000000000000000/0000000001";
	/// <summary>
	/// Becomes true on the first ConnectSubmitScore call, so the connect request and listener
	/// registration happen only once.
	/// </summary>
	private bool ConnectGooglePlay;
	private bool init_google_play;
	/// <summary>
	/// Stops a held Escape key from opening the dialog again; cleared on key release or by the
	/// negative button.
	/// </summary>
	private bool quit_one_send;
	private float Time_AD;
	private GoogleMobileAdBanner banner1;
	private GoogleMobileAdBanner banner2;
	private GUIStyle style;
	private GUIStyle style2;
	/// <summary>
	/// Set by the loaded callback and cleared by the opened callback, so it is true only between a
	/// load and the next display.
	/// </summary>
	private bool IsInterstisialsAdReady;
	private string playerLabel;
	private string TplayerLabel;
    /// <summary>
    /// Java-side instance fetched in Start; every dialog and toast call goes through it, so they
    /// rely on Start having run on a device build.
    /// </summary>
    private static AndroidJavaObject jo;
    private static AndroidJavaClass jc;
    private Texture defaulttexture;
    /// <summary>
    /// Latch for GameApiAndroid's ad steps: 10 after Start, 1 once preloading was triggered, 2
    /// after the typeGame 5 step, 0 after the quit confirmation.
    /// </summary>
    private int pre_game;
    /// <summary>
    /// All slots are hidden in Start; only slot 0 is filled by ActionScoreRequestReceived.
    /// </summary>
    public GameObject[] avatar_leader;
    private GPLeaderBoard loadedLeaderBoard;
    private GPBoardTimeSpan displayTime = GPBoardTimeSpan.ALL_TIME;
    /// <summary>
    /// Left at the enum's default value; OnPlayerConnected passes it with displayTime when loading
    /// the top score.
    /// </summary>
    private GPCollectionType displayCollection;
    // Use this for initialization
    void Start()
    {
        // The Java bridge is only built outside the editor, matching the isEditor checks in the
        // dialog and toast methods.
        if (this.gameObject != null && this.gameObject.name != null && !Application.isEditor)
        {



	        jc = new AndroidJavaClass("com.werplay.androidutilities.CallActivity");
	        jo = jc.CallStatic<AndroidJavaObject>("getInstance");
	        // Registers this object's name with the Java instance.
	        jo.Call("setObjectName", this.gameObject.name);

        }

        // Ad setup runs in the editor as well; only the native bridge above is skipped there.
        SA_Singleton<AndroidAdMobController>.instance.Init(MY_BANNERS_AD_UNIT_ID);
        SA_Singleton<AndroidAdMobController>.instance.SetInterstisialsUnitID(MY_INTERSTISIALS_AD_UNIT_ID);

        SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_loaded", OnInterstisialsLoaded);
        SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_interstitial_ad_opened", OnInterstisialsOpen);
        SA_Singleton<AndroidAdMobController>.instance.addEventListener("on_ad_purchase_request", OnInAppRequest);
        for (int i = 0; i < avatar_leader.Length; i++)
        {
            avatar_leader[i].SetActive(false);
        }
        // 10 is none of the latch values 0, 1 or 2, so the first frame with typeGame below 5
        // triggers preloading.
        pre_game = 10;
         Global.social_game = 2;
    }

    /// <summary>
    /// Started by name from pressedPositive; waits three seconds of scaled game time, then quits.
    /// </summary>
    private IEnumerator QuitGame()
    {
        yield return new WaitForSeconds(3f);

        Application.Quit();
    }
    
    void OnDestroy()
	{
		// Skipped when that singleton is already destroyed.
		if(!SA_Singleton<GooglePlayConnection>.IsDestroyed)
		{
			SA_Singleton<GooglePlayConnection>.instance.removeEventListener("player_connected", OnPlayerConnected);    
			SA_Singleton<GooglePlayConnection>.instance.removeEventListener("player_disconnected", OnPlayerDisconnected);
			
			SA_Singleton<GooglePlayManager>.instance.removeEventListener("score_submited", OnScoreSubmited);  
		}
		// Unsubscribing a handler that was never added leaves a C# event unchanged, so this runs
		// even if ConnectSubmitScore never did.
		GooglePlayManager.ActionScoreRequestReceived -= ActionScoreRequestReceived;
		if(!SA_Singleton<AndroidAdMobController>.IsDestroyed)
		{
			SA_Singleton<AndroidAdMobController>.instance.removeEventListener("on_interstitial_ad_loaded", OnInterstisialsLoaded);
			SA_Singleton<AndroidAdMobController>.instance.removeEventListener("on_interstitial_ad_opened", OnInterstisialsOpen);
			SA_Singleton<AndroidAdMobController>.instance.removeEventListener("on_ad_purchase_request", OnInAppRequest);
		}
	}



    /// <summary>
    /// Returns false at once off Android, so none of the ad, score or Escape handling runs in the
    /// editor or on other platforms.
    /// </summary>
    private bool GameApiAndroid()
    {
        if (Application.platform != RuntimePlatform.Android)
        {
            return false;
        }
        Global.social_game = 2;
        // Example: after Start pre_game is 10; a frame with typeGame 3 preloads and sets 1, later
        // frames below 5 do nothing, and the first frame with typeGame 5 shows or starts the ad,
        // sets 2 and connects, so neither step repeats each frame.
        if (Global.typeGame < 5 && pre_game != 1)
        {
            if (!IsInterstisialsAdReady)
            {
                LoadInterstitialAd();
            }
            pre_game = 1;
        
        }
        if (Global.typeGame == 5 && pre_game == 1)
        {
            if (IsInterstisialsAdReady)
            {
                ShowInterstitialAd();
            }else
            {
                // With no loaded interstitial, StartInterstitialAd is called in place of showing
                // one.
                StartInterstitialAd();
            }
            pre_game = 2;
            ConnectSubmitScore();
        }
        // Global.star_send works as a one-shot request: the total score is sent on the first
        // connected frame and the flag cleared.
        if (GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED && Global.star_send)
        {
            SubmitScore(Global.score_all_game);
            Global.star_send = false;
        }
         if (Input.GetKeyDown(KeyCode.Escape))
        {
            if (!quit_one_send)
            {
                // Positive is quit, negative is return and neutral is leaderboard, matching
                // pressedPositive, pressedNegative and pressedNeutral.
                dialogBoxWithThreeButtons(Global.str_alert[Global.Select_Language], Global.str_you_sure[Global.Select_Language],
                        Global.str_quit[Global.Select_Language], Global.str_return[Global.Select_Language], Global.str_lider[Global.Select_Language], string.Empty, "Tag 002");

                quit_one_send = true;
            }
            // Preloads an ad while the dialog is open, unless typeGame is already 6.
            if (Global.typeGame != 6 && !IsInterstisialsAdReady)
            {
                LoadInterstitialAd();
            }
        }
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            quit_one_send = false;

        }
        return true;
    }

    void Update()
    {
        if (GameApiAndroid())
            return;
	}
	
	
	
    /// <summary>
    /// Returns the MD5 of the input as 32 uppercase hex characters; characters outside ASCII are
    /// replaced during encoding before hashing.
    /// </summary>
    public string Md5Sum(string input)
    {
        MD5 md5 = MD5.Create();
        byte[] inputBytes = Encoding.ASCII.GetBytes(input);
        byte[] hash = md5.ComputeHash(inputBytes);

        StringBuilder sb = new StringBuilder();
        for (int i = 0; i < hash.Length; i++)
        {
            // X2 gives two uppercase digits per byte, so 16 hash bytes become 32 characters and
            // byte 0x0A becomes "0A".
            sb.Append(hash[i].ToString("X2"));
        }
        return sb.ToString();
    }
    /// <summary>
    /// Shows the requested product id and always records the request as resolved successfully.
    /// </summary>
    private void OnInAppRequest(CEvent e)
    {
        string productId = (string)e.data;

        AN_PoupsProxy.showMessage("In App Request", "In App Request for product Id: " + productId + " received");
        SA_Singleton<AndroidAdMobController>.instance.RecordInAppResolution(GADInAppResolution.RESOLUTION_SUCCESS);
    }

    private void StartInterstitialAd()
    {
        SA_Singleton<AndroidAdMobController>.instance.StartInterstitialAd();
    }

    private void LoadInterstitialAd()
    {

        SA_Singleton<AndroidAdMobController>.instance.LoadInterstitialAd();
            
    }

    private void ShowInterstitialAd()
    {
        SA_Singleton<AndroidAdMobController>.instance.ShowInterstitialAd();
    }




    /// <summary>
    /// Each create replaces the reference in banner1; the B1 helpers and ChnagePostToMiddle act on
    /// the last banner created and need one to exist.
    /// </summary>
    private void CreateBannerCustomPos()
    {
        banner1 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(300, 100, GADBannerSize.BANNER);
    }

    private void CreateBannerUpperRight()
    {
        banner1 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.UpperRight, GADBannerSize.BANNER);
    }

    private void CreateBannerUpperCneter()
    {
        banner1 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.BANNER);
    }

    private void CreateBannerBottomLeft()
    {
        banner1 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerLeft, GADBannerSize.BANNER);
    }

    private void CreateBannerBottomCenter()
    {
        banner1 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.BANNER);
    }

    private void CreateBannerBottomRight()
    {
        banner1 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerRight, GADBannerSize.BANNER);
    }

    private void B1Hide()
    {
        banner1.Hide();
    }

    private void B1Show()
    {
        banner1.Show();
    }

    private void B1Refresh()
    {
        banner1.Refresh();
    }

    /// <summary>
    /// Destroys the banner by id through the controller, then drops the reference so it is not
    /// reused.
    /// </summary>
    private void B1Destrouy()
    {
        SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(banner1.id);
        banner1 = null;
    }

    //--------------------------------------
    // Smart Banner Controlls
    //--------------------------------------

    private void SmartTOP()
    {
        // Smart banners are held in banner2, apart from banner1, so one of each kind can exist at
        // once.
        banner2 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.UpperCenter, GADBannerSize.SMART_BANNER);
    }

    private void SmartBottom()
    {
        banner2 = SA_Singleton<AndroidAdMobController>.instance.CreateAdBanner(TextAnchor.LowerCenter, GADBannerSize.SMART_BANNER);
    }

    private void B2Hide()
    {
        banner2.Hide();
    }

    private void B2Show()
    {
        banner2.Show();
    }

    private void B2Refresh()
    {
        banner2.Refresh();
    }

    private void B2Destrouy()
    {
        SA_Singleton<AndroidAdMobController>.instance.DestroyBanner(banner2.id);
        banner2 = null;
    }

    private void ChnagePostToMiddle()
    {
        banner1.SetBannerPosition(TextAnchor.MiddleCenter);
    }
    
		/// <summary>
		/// Does nothing while not connected; the score_submited callback follows a real submit.
		/// </summary>
		private void SubmitScore(int score) {
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
			SA_Singleton<GooglePlayManager>.instance.SubmitScoreById(LEADERBOARD_ID, score);  
	
		}
	}

	private void OnPlayerDisconnected() {
		SA_StatusBar.text = "Player Disconnected";
		playerLabel = "Player Disconnected";
	}
	
	/// <summary>
	/// Loads one top score with displayTime and displayCollection once a player is connected.
	/// </summary>
	private void OnPlayerConnected() {
		SA_StatusBar.text = "Player Connected";
				playerLabel = SA_Singleton<GooglePlayManager>.instance.player.name;
		                SA_Singleton<GooglePlayManager>.instance.LoadTopScores(LEADERBOARD_ID, displayTime, displayCollection, 1);
        
	}
	private void OnConnectionResult(CEvent e) {
		GooglePlayConnectionResult result = e.data as GooglePlayConnectionResult;
		SA_StatusBar.text = "Connection Resul:  " + result.code.ToString();	
		
		Debug.Log(result.code.ToString());
	}
	
	/// <summary>
	/// After a submit, reloads the top 10 global and friends scores; the resulting score callback
	/// refreshes avatar slot 0.
	/// </summary>
	private void OnScoreSubmited(CEvent e) {
		GooglePlayResult result = e.data as GooglePlayResult;
		SA_StatusBar.text = "Score Submit Resul:  " + result.message;	
		                SA_Singleton<GooglePlayManager>.instance.LoadTopScores(LEADERBOARD_ID, GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL, 10);
	                SA_Singleton<GooglePlayManager>.instance.LoadTopScores(LEADERBOARD_ID, GPBoardTimeSpan.ALL_TIME, GPCollectionType.FRIENDS, 10);
        
	}


	void OnInterstisialsLoaded() {
		IsInterstisialsAdReady = true;
	}

	void OnInterstisialsOpen() {
		IsInterstisialsAdReady = false;
	}
    
    
    /// <summary>
    /// Each dialog and toast method forwards its arguments to the Java instance and does nothing in
    /// the editor.
    /// </summary>
    public void dialogBoxWithThreeButtons(string title,string message,string positiveButtonText,
                                           string negativeButtonText,string neutralButtonText,string iconName,string Tag)
    {
        if(!Application.isEditor)
        {
            jo.Call("dialogBoxWithThreeButtons", title,message,positiveButtonText,negativeButtonText,neutralButtonText,iconName,Tag);
        }
    }//For three buttons
    public void dialogBoxWithTwoButtons(string title,string message,string positiveButtonText,
                                           string negativeButtonText,string iconName,string Tag)
    {
        if(!Application.isEditor)
        {
            jo.Call("dialogBoxWithTwoButtons", title,message,positiveButtonText,negativeButtonText,iconName,Tag);
        }
    }//For two buttons
    public void dialogBoxWithOneButton(string title,string message,string positiveButtonText,string iconName,string Tag)
    {
        if(!Application.isEditor)
        {
            jo.Call("dialogBoxWithOneButton", title,message,positiveButtonText,iconName,Tag);
        }
    }//For one button
    public void toastLong(string message)
    {
        if(!Application.isEditor)
        {
            jo.Call("toastLong", message);
        }
    }//For long toast
    public void toastShort(string message)
    {
        if(!Application.isEditor)
        {
            jo.Call("toastShort", message);
        }
    }//For short toast
    
    
    	/// <summary>
    	/// Fills avatar slot 0 from the loaded leaderboard; returns before showing anything if the
    	/// leaderboard isn't available yet.
    	/// </summary>
    	private void ActionScoreRequestReceived(GooglePlayResult obj)
	{
		
	
		loadedLeaderBoard = SA_Singleton<GooglePlayManager>.instance.GetLeaderBoard(LEADERBOARD_ID);
		if(loadedLeaderBoard == null)
			return;
		                avatar_leader[0].SetActive(true);
                        avatar_leader[0].transform.FindChild("txtleader").GetComponent<TextMeshPro>()
                                                                        .text = Global.str_inter_lider[Global.Select_Language];
		List<GPScore> scores = loadedLeaderBoard.GetScoresList(GPBoardTimeSpan.ALL_TIME, GPCollectionType.GLOBAL);
		// Scores are walked in list order; the first entry whose player record is available fills
		// the slot, then the loop stops.
		foreach(var id in scores)
		{
			GooglePlayerTemplate pl = SA_Singleton<GooglePlayManager>.instance.GetPlayerById(id.playerId);
			if(pl != null)
			{
                  avatar_leader[0].transform.FindChild("txtscore").GetComponent<TextMeshPro>()
                                                                        .text = id.score.ToString();
                  avatar_leader[0].transform.FindChild("txtname").GetComponent<TextMeshPro>()
                                                                        .text = pl.name;
				
				if(pl.hasIconImage && pl.icon != null)
				{
					Texture2D l = pl.icon;
					Rect r = new Rect(0, 0, l.width, l.height);
                     // The sprite spans the full icon with a centred pivot at 200 pixels per unit,
                     // so a 96-pixel icon is 0.48 units wide.
                     avatar_leader[0].GetComponent<SpriteRenderer>().sprite = Sprite.Create(l, r, new Vector2(0.5f, 0.5f), 200.0f);
				}
				break;
			}
		
		}

	}
    
    /// <summary>
    /// Connects and registers listeners only on the first call while not connected, then always
    /// tries to submit Global.score_all_game.
    /// </summary>
    public void ConnectSubmitScore()
    {
    	if(!ConnectGooglePlay && GooglePlayConnection.state != GPConnectionState.STATE_CONNECTED)
		{
			
			AndroidNativeSettings.Instance.EnableGamesAPI = true;
			SA_Singleton<GooglePlayConnection>.instance.connect();   
			SA_Singleton<GooglePlayConnection>.instance.addEventListener("player_connected", OnPlayerConnected);    
			SA_Singleton<GooglePlayConnection>.instance.addEventListener("player_disconnected", OnPlayerDisconnected);
			SA_Singleton<GooglePlayManager>.instance.addEventListener("score_submited", OnScoreSubmited);
            GooglePlayManager.ActionScoreRequestReceived += ActionScoreRequestReceived;  
			// If the connection is already up, the connected handler is run directly.
			if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED) {
				OnPlayerConnected();
			} 
		}	
		
		// Set even when connected already, so later calls only submit.
		ConnectGooglePlay = true;
        SubmitScore(Global.score_all_game);
    }
    /// <summary>
    /// First confirmation saves, submits, marks maincontrol's type_game as 6 and may show an ad; a
    /// confirmation while it is already 6 quits after three seconds.
    /// </summary>
    public void pressedPositive(string Tag)
    {
        if (pressedPositiveEvent != null)
            pressedPositiveEvent(Tag);
        

		gameObject.GetComponent<maincontrol>().save_game();
		if(transform.GetComponent<maincontrol>().type_game != 6)
        {
           ConnectSubmitScore();
		  transform.GetComponent<maincontrol>().type_game = 6;
		 
		  if(IsInterstisialsAdReady)
		  {
              ShowInterstitialAd();
		  }
		  // Resetting to 0 lets GameApiAndroid preload again once typeGame is below 5.
		  pre_game = 0;
        }
        else
        {
            StartCoroutine("QuitGame");
        }
    }
	public void pressedNegative(string Tag)
    {
       if (pressedNegativeEvent != null)
            pressedNegativeEvent(Tag);
        
        // Lets Escape open the dialog again without waiting for key release.
        quit_one_send = false;
	}
    /// <summary>
    /// The first call may only start the connection; the leaderboard UI opens only if the state is
    /// connected right after.
    /// </summary>
    public void showLeaderBoard()
    {
    	   ConnectSubmitScore();
		if(GooglePlayConnection.state == GPConnectionState.STATE_CONNECTED)
		{
		    	                SA_Singleton<GooglePlayManager>.instance.showLeaderBoardsUI();
		   
		}
    }
    public void pressedNeutral(string Tag)
    {
        if (pressedNeutralEvent != null)
            pressedNeutralEvent(Tag);

        showLeaderBoard();
    }
}
