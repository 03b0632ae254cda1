/*
 * Runs the game's menu screens as one Unity component. Update reads touches, and CheckUI hit-tests
 * each ended touch against the GUITexture buttons of the current screen; a hit either acts at once
 * (firing, sound toggles, store or ad calls) or assigns currentUI. The currentUI setter performs
 * the screen change itself: it turns whole menu hierarchies on and off and switches camera layers,
 * music, fades, banners and game state. Private flags such as resuming, replaying, changingPlane
 * and cancelledPurchase must be set before currentUI is assigned, because the setter reads and
 * clears them to decide how to leave the previous screen. Plane ownership is stored in PlayerPrefs
 * and set by purchase callbacks arriving in OnPurchased, while the selected plane lives in
 * jetSelected and page, which the swipe pager in Update keeps in step.
 */
using System.Collections.Generic;
using System.Collections;
using GooglePlayGames;
using GooglePlayGames.BasicApi;
using UnityEngine;
using UnityEngine.SocialPlatforms;

public class GUIManager : MonoBehaviour {
	
	/// <summary>
	/// The script instance.
	/// </summary>
	private static GUIManager mInstance = null;
	
	/// <summary>
	/// Returns the scene's GUIManager, looking one up on first use and creating a new GameObject
	/// with the component when the scene has none; later calls return the cached instance.
	/// </summary>
	public static GUIManager instance{
		
		get{
			//If there's no instance then find one in a scene object
			if(null == mInstance)
			{
				mInstance = FindObjectOfType<GUIManager>();
				
				//If we still can't find it then create a new object and add the script
				if(null == mInstance)
				{
					mInstance = new GameObject("GUIManager").AddComponent<GUIManager>();
				}
			}
			return mInstance;
		}
	}
	
	/*
	 *  UI
	 */
	
	public enum MainGUI{
		
		/// <summary>
		/// Screens the currentUI setter can switch to; MainMenu, as the first member, is also the
		/// default value of _currentGUI.
		/// </summary>
		MainMenu,
		Settings,
		SelectPlane,
		GameMenu,
		Pause,
		GameOver,
		CongratsMenu,
		PurchaseMenu,
		RestoreMenu,
		PlaneAlert
		
	}
	
	/// <summary>
	/// Pager index of the plane-selection scroll box, kept between 0 and 2 by Update; Awake
	/// replaces the initial -1 with the saved plane.
	/// </summary>
	private int page = -1;
	/// <summary>
	/// Read by OnFadeFinish to choose between a video ad (true) and an interstitial (false).
	/// </summary>
	private bool canShowMovie = true;
	private int touchID = -1;
	/// <summary>
	/// Minimum distance in screen pixels between a touch's start and end before Update treats it as
	/// a swipe.
	/// </summary>
	private float comfortZone = 30f;
	
	/// <summary>
	/// Setting this performs the screen transition; assigning the screen already shown returns at
	/// once, so a transition never reruns for the same screen.
	/// </summary>
	public MainGUI currentUI
	{
		get
		{
			return _currentGUI;
		}
		
		set{
			
			if (value == _currentGUI) return;
			
			_currentGUI = value;
			
			switch (_currentGUI)
			{
			// Play can be entered from several places. The first set flag among changingPlane,
			// replaying, resuming, continuing and restoredLife picks the branch and is cleared, so
			// callers must set it before assigning currentUI; with none set this is a fresh start
			// from plane selection.
			case MainGUI.GameMenu:
				
				charAnim.enabled = false;
				
				CheckMissilePower((JetFighter)jetSelected);
				
				if (planeAlert.activeSelf)
					ActivateChildren( planeAlert, false );
				
				if(changingPlane){
					
					changingPlane = false;
					
					Debug.Log("Changed Plane");
					
					ActivateChildren( selectMenu, false );
					
					_managerGame.CreatePlayer();
					
					mainCamera.cullingMask = gameLayer;
					
					Fade.StartAlphaFade( fadeColor, true, 2f, 0.2f );
					
					fadeMenu.changingPlane = true;
					fadeMenu.enabled = true;
					
				}
				
				else if(replaying){
					
					replaying = false;
					
					ActivateChildren( overMenu, false );
					
					// Play again: CheckUI has already called StopGame before this assignment, so
					// the game restarts here with the flight music.
					_managerGame.StartGame();
					_managerAudio.PlayBackgroundMusic( Sound.JetFLying );
					Fade.StartAlphaFade( fadeColor, true, 2f, 0.2f);
					
				}
				
				else if(resuming){
					
					resuming = false;
					
					_managerGame.PauseGame(false);
					
					ActivateChildren( pauseMenu, false );
				}
				
				else if(continuing){
					continuing = false;
					_managerGame.PauseGame(false);
					_managerAudio.PlayBackgroundMusic( Sound.JetFLying );
					ActivateChildren( congratsMenu, false );
				}
				
				else if(restoredLife){
					restoredLife = false;
					ActivateChildren( restorationMenu, false );
					// Reached when the RestoreLife countdown ends; the player respawns once the
					// restore screen is hidden.
					_managerGame.ReSpawnPlayer();
				}
					
				else{
					
					ActivateChildren( selectMenu, false );
					ActivateChildren( gameMenu, true );
					ActivateChildren( mainMenu, false );
					
					mainCamera.cullingMask = gameLayer;
					fadeMenu.enabled = true;
					
					Fade.StartAlphaFade( fadeColor, true, 1.0f, 0.2f );
				}
				
				
				mainCamera.GetComponent<Skybox>().enabled = true;
				
				// Repeating the check after the branches leaves the missile button and count
				// matching jetSelected once the player may have been recreated.
				CheckMissilePower((JetFighter)jetSelected);
				
				GoogleMobileAdsPlugin.HideBannerView();
				
				break;
			case MainGUI.MainMenu:
				
				charAnim.enabled = true;
				
				// goingFromGame is set by the Quit and main-menu buttons and switches the camera
				// back to the GUI layers; otherwise the main menu is reached from settings or
				// plane selection, whose menus are hidden.
				if(goingFromGame){
					
					goingFromGame = false;
					
					ActivateChildren( pauseMenu, false );
					ActivateChildren( overMenu, false );
					
					mainCamera.cullingMask = guiLayer;

				}
				
				else{
					
					ActivateChildren(settingsMenu, false);
					ActivateChildren( selectMenu, false );
				}
				
				
				_managerAudio.PlayBackgroundMusic( Sound.MainMenu );
				
				ActivateChildren( mainMenu, true );
				
				mainCamera.GetComponent<Skybox>().enabled = false;
				
				// OnFadeFinish runs after this fade and shows an ad chosen by canShowMovie, which
				// this branch leaves as it was.
				Fade.StartAlphaFade( fadeColor, true, 2.0f, 0.2f, OnFadeFinish );
				
				GoogleMobileAdsPlugin.ShowBannerView();
				
				break;
				
			case MainGUI.SelectPlane:
				
				canShowMovie = false;
				
				charAnim.enabled = false;
				
				// alertShown means the unlock alert is open over this screen and cancelledPurchase
				// means the purchase popup is; in either case only the popup closes. changingPlane
				// comes from the pause menu and stays set, hiding the Back button, until the next
				// GameMenu transition clears it.
				if(alertShown){
					alertShown = false;
					ActivateChildren( planeAlert, false );
				}
				else if(cancelledPurchase){
					
					cancelledPurchase = false;
					ActivateChildren( purchaseMenu, false );
					
				}
				else if(changingPlane){
					
					ActivateChildren( pauseMenu, false );
					
					SBack.enabled = false;
					
					mainCamera.cullingMask = guiLayer;
					
					Fade.StartAlphaFade( fadeColor, true, 2f, 0.2f, OnFadeFinish );
				}
				else{
					
					SBack.enabled = true;
					
					ActivateChildren(mainMenu, false);
					
					Fade.StartAlphaFade( fadeColor, true, 2f, 0.2f, OnFadeFinish );
				}
				
				ActivateChildren( selectMenu, true );
				
				// Refreshes the locked and unlocked pictures and moves the scroll box to the saved
				// plane.
				CheckPlanes();
				
				mainCamera.GetComponent<Skybox>().enabled = false;
				
				_managerAudio.PlayBackgroundMusic( Sound.Settings );
				
				GoogleMobileAdsPlugin.ShowBannerView();

				break;
			
			case MainGUI.Settings:
				
				canShowMovie = false;
				
				charAnim.enabled = false;
				
				ActivateChildren( mainMenu, false );
				
				ActivateChildren( settingsMenu, true );
				
				_managerAudio.PlayBackgroundMusic( Sound.Settings );
				
				Fade.StartAlphaFade( fadeColor, true, 2f, 0.2f, OnFadeFinish );
				
				GoogleMobileAdsPlugin.ShowBannerView();
				
				break;
				
			case MainGUI.Pause:
				
				canShowMovie = false;
				
				// Pausing shows an interstitial at once rather than after a fade.
				_managerGame.PauseGame( true );
				
				Chartboost.CBBinding.showInterstitial(null);
				
				ActivateChildren(pauseMenu, true);
				
				GoogleMobileAdsPlugin.ShowBannerView();
				
				break;
			
			case MainGUI.GameOver:
				
				canShowMovie = false;
				
				if(pauseMenu.activeSelf)
					ActivateChildren(pauseMenu, false);
				
				// A GameOver reached by declining the more-lives offer only closes that popup; a
				// real game over reports the score, shows the menu and checks the stored overTime
				// counter.
				if(cancelledPurchase){
					cancelledPurchase = false;
					ActivateChildren( purchaseMenu, false );
					
				}
				else{

					ReportScore(_managerGame.score, "comcom.veldaria.FighterJetX.HighScore");
					
					ActivateChildren( overMenu, true );
	
					_managerAudio.PlayBackgroundMusic( Sound.MainMenu );
					
					int over = PlayerPrefs.GetInt("overTime");
					
					// When the stored overTime value equals 5 it is reset to 0 and canShowMovie
					// makes the fade end with a video ad; any other value leaves canShowMovie
					// false, so an interstitial follows.
					if(over == 5){
						over = 0;
						PlayerPrefs.SetInt("overTime",over);
						canShowMovie = true;
					}
					
					Fade.StartAlphaFade( fadeColor, true, 2f, 0.2f, OnFadeFinish );
				}
				
				if(congratsMenu.activeSelf){
					ActivateChildren( congratsMenu, false );
				}
				
				mainCamera.GetComponent<Skybox>().enabled = false;
				
				GoogleMobileAdsPlugin.ShowBannerView();
				
				break;

			case MainGUI.CongratsMenu:
				
				canShowMovie = true;
				
				_managerGame.PauseGame(true);
				
				// congratsImages is indexed by level minus one, so level 1 shows element 0; level
				// must lie between 1 and the array length.
				levelCounter.texture = congratsImages[_managerEnemy.level-1];
				
				ActivateChildren( congratsMenu, true );
				
				_managerAudio.PlayBackgroundMusic(Sound.MainMenu);
				
				Fade.StartAlphaFade( fadeColor, true, 2f, 0.2f, OnFadeFinish );
				
				break;

			case MainGUI.RestoreMenu:
				
				// Any of the pause, game-over or purchase popups may be open when a life is
				// restored, so each one found active is hidden before the countdown screen
				// appears.
				if(pauseMenu.activeSelf)
					ActivateChildren( pauseMenu, false );
	
				if(overMenu.activeSelf)
					ActivateChildren( overMenu, false );
				
				if(purchaseMenu.activeSelf)
					ActivateChildren( purchaseMenu, false );
				
				ActivateChildren(restorationMenu, true);
				
				// timerIndex must be reset before RestoreLife starts, or the countdown would resume
				// part-way.
				timerIndex = 0;
			
				// Image 0 shows at once; RestoreLife sets it again on its first pass.
				counter.texture = timerImages[0];
				
				StartCoroutine(RestoreLife());
				
				break;
				
			case MainGUI.PurchaseMenu:
				
				ActivateChildren(purchaseMenu, true);
				
				// chosenjet selects the offer text; Stealth is set by the game-over screen's
				// more-lives button and stands for that offer, not for a plane.
				switch(chosenjet){
					
				case JetFighter.Bomber:
					
					priceText.text = "FOR $1.99 ?";
					
					planeText.text = "Bomber Jet with UNLIMITED missiles";
					
					break;
					
				case JetFighter.Fighter:
					
					priceText.text = "FOR $0.99 ?";
					
					planeText.text = "Fighter Jet with missiles";
					
					break;
				case JetFighter.Stealth:
					
					priceText.text = "And continue playing for $0.99?";
					
					planeText.text = "More Lives";
					
					break;
				}
				break;
					
			case MainGUI.PlaneAlert:
				
				// Opened when Play is tapped on an unowned plane; alertShown tells the next
				// SelectPlane transition to close this popup. CheckUI never opens it for Stealth,
				// so only Fighter and Bomber get text.
				alertShown = true;
				
				ActivateChildren(planeAlert, true);
				
				switch((JetFighter)jetSelected){
					
				case JetFighter.Bomber:
					
					textPrice.text = "Unlock FOR $1.99 ?";
					
					textPlane.text = "Bomber Jet with UNLIMITED missiles";
					
					break;
					
				case JetFighter.Fighter:
					
					textPrice.text = "Unlock FOR $0.99 ?";
					
					textPlane.text = "Fighter Jet with missiles";
					
					break;
				}
				
				break;
				
			}	
		}
	}
	
	/// <summary>
	/// Callback for the fades that pass it: plays a video ad when canShowMovie is set, otherwise
	/// shows an interstitial.
	/// </summary>
	private void OnFadeFinish(){
		
		if(canShowMovie)
			AdColonyManager.instance.ShowVideoAd();
		else
			Chartboost.CBBinding.showInterstitial(null);
	}
	
	private MainGUI _currentGUI;
	
	public Camera mainCamera;
	public LayerMask guiLayer,gameLayer;
	public FadeTexture fadeMenu;
	
	public GameObject mainMenu,selectMenu, settingsMenu, gameMenu, planeAlert, pauseMenu, overMenu, congratsMenu, purchaseMenu, restorationMenu;
	
	public GUITexture play, settings, SBack,SPlay;
	
	[HideInInspector]
	public float fireTime, lastMissileFireTime;
	
	public GUITexture missile,fire,pause,Quit,Resume,main_menu,play_again;
	
	[HideInInspector]
	public bool cancelledPurchase;
	
	AudioManager _managerAudio;
	
	/// <summary>
	/// Mostly one-shot flags read and cleared by the currentUI setter and set just before currentUI
	/// is assigned; isOverMenu instead records, for the purchase popup's No button, whether the
	/// popup was opened from the game-over screen.
	/// </summary>
	private bool resuming,goingFromGame,replaying,changingPlane, continuing, isOverMenu, restoredLife;
	
	private bool alertShown;
	
	public Texture2D stealth,bomber,bomberLocked,fighterUnlocked,fighterLocked,selectionBox,pauseImage;
	
	/// <summary>
	/// Selected plane as a JetFighter value in int form, saved under the "plane" PlayerPrefs key
	/// whenever it changes.
	/// </summary>
	private int jetSelected;
	
	/// <summary>
	/// Lets EditText keep typing; Update clears it and sets it again around restarting the
	/// typewriter.
	/// </summary>
	private bool canEdit;
	
	public GUITexture sound, soundFX;
	
	GameManager _managerGame;
	
	public GUITexture setBack, moreApps, changePlane, counter, continueButton, levelCounter, getMoreLives, yes, no, leaderboard, useButton, unlock2Button;
	
	public GUIText textPlane,textPrice,textAlert;
	
	public Texture onImage, offImage;
	
	public Color fadeColor;
	
	public Texture[] congratsImages,timerImages;
	
	public GUIText priceText,planeText,buyText;
	
	public CharacterAnimator charAnim;
	
	/// <summary>
	/// Offer shown by the purchase popup and bought by its Yes button.
	/// </summary>
	JetFighter chosenjet;
	
	
	/*
	 *  Select Plane
	 */
	
	EnemyManager _managerEnemy;
	Rect viewRect, scrollRect;
	/// <summary>
	/// Set on the frame a touch ends on the plane-selection screen and kept until a touch begins or
	/// moves, so the scroll box keeps gliding to its page over later frames.
	/// </summary>
	bool canScroll;
	
	bool canLaunchMissile;
	/// <summary>
	/// Missiles left; CheckMissilePower writes this field directly, bypassing the setter's side
	/// effects.
	/// </summary>
	int _missileCount;
	/// <summary>
	/// Cached ownership, refreshed from PlayerPrefs each time the hasFighter or hasBomber getter
	/// runs; some checks read the cache directly.
	/// </summary>
	bool _hasFighter, _hasBomber;
	
	public GUIText missileCountText;
	
	public Transform scrollBox;
	public GUITexture unlock1, unlock2, fighterPlane, bomberPlane, restoreButton;
	public GUIText descriptionText;
	
	Vector2 startPos, endPos;
	
	/// <summary>
	/// charIndex is the next character EditText types; timerIndex is the next countdown image
	/// RestoreLife shows.
	/// </summary>
	int charIndex,timerIndex;
	
	public JetControl player;
	
	/// <summary>
	/// Screen height in pixels, captured in Start for font sizing.
	/// </summary>
	int height;
	
	public int missileCount{
		get{ return _missileCount; }
		// Counts above 19 only re-enable launching and leave the label unchanged; 0 dims the
		// button to alpha 0.2, blocks launching and hides the label; counts from 1 to 19 only
		// update the label.
		set{
			
			_missileCount = value;
			
			Color temp = missile.color;
			
			if(_missileCount > 19){
				
				canLaunchMissile = true;
				
			}
			else if(_missileCount == 0){
				
				missile.color = new Color(temp.r,temp.g,temp.b,0.2f);
				
				canLaunchMissile = false;
				
				missileCountText.enabled = false;
				
			}
			else{
				
				missileCountText.text = string.Empty + missileCount;

			}
		}
	}
	
	
	public bool hasFighter{
		// Reloads ownership from the "Fighter" PlayerPrefs key, where 1 means owned, so a stored
		// purchase is seen even before the setter runs.
		get{
			
			_hasFighter = PlayerPrefs.GetInt("Fighter",0) == 1 ? true : false;
			
			return _hasFighter;
		}
		// Setting true stores the purchase, increments the Play Games achievement, shows the
		// unlocked picture and, when the purchase popup or unlock alert is open, returns to plane
		// selection; setting false only changes the cache.
		set{ 
			
			_hasFighter = value;
			
			if(_hasFighter){
				
				PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_FIGHTER_ID", 200, (bool success) => {
					if (success) {
						Debug.Log("Achievement reported..."); 
					}
					else {
						Debug.Log("Achievement report failed..."); 
					}
				} );
				
				PlayerPrefs.SetInt("Fighter",1);
				fighterPlane.texture = fighterUnlocked;
				unlock1.enabled = false;
				
				// cancelledPurchase makes the SelectPlane transition close the purchase popup, and
				// page 1 moves the pager to this plane; from the alert, alertShown closes the
				// alert instead.
				if(_currentGUI == MainGUI.PurchaseMenu)
				{
					cancelledPurchase = true;
					page = 1;
					currentUI = MainGUI.SelectPlane;

				}
				else if(_currentGUI == MainGUI.PlaneAlert){
					alertShown = true;
					cancelledPurchase = false;
					currentUI = MainGUI.SelectPlane;
				}
			}
			
			// _hasBomber is the value cached by the last bomber getter or setter call, so the
			// restore button is hidden only once both planes are known to be owned.
			if(_hasBomber && _hasFighter){
				
				restoreButton.enabled = false;
				
			}
			
		}
	}
	
	/// <summary>
	/// Same scheme as hasFighter, using the "Bomber" key and page 2.
	/// </summary>
	public bool hasBomber{
		get{
			
			_hasBomber = PlayerPrefs.GetInt("Bomber",0) == 1 ? true : false;
			
			return _hasBomber;
		}
		set{ 
			
			_hasBomber = value;
			
			if(_hasBomber){
				
				PlayGamesPlatform.Instance.IncrementAchievement("ACHIEVEMENT_BOMBER_ID", 200, (bool success) => {
					if (success) {
						Debug.Log("Achievement reported..."); 
					}
					else {
						Debug.Log("Achievement report failed..."); 
					}
				} );
				
				PlayerPrefs.SetInt("Bomber",1);
				bomberPlane.texture = bomber;
				unlock2.enabled = false;
				
				if(_currentGUI == MainGUI.PurchaseMenu)
				{
					cancelledPurchase = true;
					page = 2;
					currentUI = MainGUI.SelectPlane;
				}
				else if(_currentGUI == MainGUI.PlaneAlert){
					alertShown = true;
					cancelledPurchase = false;
					currentUI = MainGUI.SelectPlane;
				}
				
			}
			
			if(_hasBomber && _hasFighter){
				
				restoreButton.enabled = false;
				
			}
		}
	}

	/// <summary>
	/// Runs before Start: loads the saved plane (0 when nothing is stored), aligns the pager with
	/// it and caches the other managers. The missile label is sized at a twenty-fifth of the screen
	/// width, for example 51 at 1280 pixels.
	/// </summary>
	void Awake(){
		
		jetSelected = PlayerPrefs.GetInt("plane");
		
		page = jetSelected;
		
		_managerAudio = AudioManager.instance;
		
		_managerEnemy = EnemyManager.instance;
		_managerGame = GameManager.instance;
		
		missileCountText.fontSize =(int)(( (float)Screen.width/25));
	}
	
	/// <summary>
	/// Raises the description's alpha by 0.0065 every 0.01 seconds, each step starting a fresh
	/// coroutine; it stops once alpha reaches 1, which takes about 154 steps from 0.
	/// </summary>
	IEnumerator FadeIn(){																			//Fade-in descrição
		
		Color mColor = descriptionText.color;
		
		mColor.a += 0.0065f;
		
		if(((int)mColor.a) == 1){
			
			Debug.Log("Finish...");
			
			yield break;
			
		}
		
		descriptionText.color = mColor;
		
		yield return new WaitForSeconds(.01f);
		
		StartCoroutine(FadeIn());
	}
	
	/// <summary>
	/// Typewriter effect: appends the character at charIndex every 0.02 seconds, each step running
	/// as a fresh coroutine, until the text ends or canEdit is cleared; the 12-character page 0
	/// text takes about 0.24 seconds.
	/// </summary>
	IEnumerator EditText(char[] text){
		
		if(canEdit && charIndex < text.Length){
			
			descriptionText.text += text[charIndex++];
			
			yield return new WaitForSeconds(.02f);
			
			StartCoroutine(EditText(text));
			
		}
		
		else
			yield break;
		
	}
	
	/// <summary>
	/// Each pass shows timerImages[timerIndex], advances the index and waits 0.7 seconds before
	/// starting the next pass. From 0 it shows images 0, 1 and 2, and on the fourth pass, about 2.1
	/// seconds in, it resets the index and returns to play through GameMenu's restoredLife branch.
	/// </summary>
	IEnumerator RestoreLife(){
		
		if(timerIndex>=3){
			
			timerIndex = 0;
			
			restoredLife = true;
			
			currentUI = MainGUI.GameMenu;
			
			StopCoroutine("RestoreLife");
			
			yield return null;
			
		}
		
		else if(timerIndex < 3){
			
			counter.texture = timerImages[timerIndex++];
			
			yield return new WaitForSeconds(.7f);
			
			StartCoroutine(RestoreLife());
			
		}
	}
	
	/// <summary>
	/// Sets up the main menu by hand: _currentGUI already defaults to MainMenu, so assigning
	/// currentUI would return early without running that branch. Font sizes scale with screen
	/// height, for example 34, 36 and 45 pixels at 720.
	/// </summary>
	void Start () {
		
		if(!mainCamera)
			mainCamera = Camera.main;
		
		height = Screen.height;
		
		jetSelected = PlayerPrefs.GetInt("plane");
		CheckPlanes ();
		
		descriptionText.fontSize = height/21;
		priceText.fontSize = height/20;
		buyText.fontSize = height/20;
		planeText.fontSize = height/16;
		textPlane.fontSize = planeText.fontSize;
		textPrice.fontSize = priceText.fontSize;
		textAlert.fontSize = priceText.fontSize;
		
		_currentGUI = MainGUI.MainMenu;
		
		mainCamera.cullingMask = guiLayer;
		
		mainCamera.GetComponent<Skybox>().enabled = false;
		
		_managerAudio.PlayBackgroundMusic( Sound.MainMenu );
		
		Fade.StartAlphaFade( fadeColor, true, 2f, 0.2f );
		
		Chartboost.CBBinding.cacheInterstitial(null);
		
		Chartboost.CBBinding.cacheMoreApps();
		
		CheckSound();
		
		_currentGUI = MainGUI.MainMenu;
		
		// From here on, purchases and restores reported by SmartIAP reach OnPurchased.
		SmartIAP.Instance().Purchased += OnPurchased;

		StartCoroutine(showAds());
	}

	
	/// <summary>
	/// Takes SmartIAP's word that a product was bought or restored. More lives go to the restore
	/// countdown, which brings the plane back.
	/// </summary>
	void OnPurchased(string productId){
		
		// Unknown product ids are ignored; the ownership setters also take the UI out of an open
		// purchase popup or alert.
		switch(productId){
		case "com.veldaria.fighterjetx.fighterjet":
			hasFighter = true;
			break;
		case "com.veldaria.fighterjetx.bomberjet":
			hasBomber = true;
			break;
		case "com.veldaria.fighterjetx.morelives":
			_managerGame.GotMoreLives();
			currentUI = MainGUI.RestoreMenu;
			break;
		}
	}
	
	/// <summary>
	/// Waits three seconds after Start, then shows one interstitial.
	/// </summary>
	IEnumerator showAds(){
		yield return new WaitForSeconds(3f);
		Chartboost.CBBinding.showInterstitial(null);

	}
	/// <summary>
	/// Moves the scroll box to the saved plane's offset (0, -0.45 or -0.9, the same targets Update
	/// glides to) and sets its description; a saved Fighter or Bomber that is not owned leaves both
	/// as they were. It then updates the pictures and hides the restore button once both planes are
	/// owned.
	/// </summary>
	void CheckPlanes(){
		
		switch(jetSelected){
		case (int)JetFighter.Fighter:
			
			if(hasFighter){
				scrollBox.position = new Vector3(-.45f,0,0);
				
				descriptionText.text = "BULLETS AND LIMITED MISSILES";
			}
			
			break;

		case (int)JetFighter.Bomber:
			
			if(hasBomber){
				scrollBox.position = new Vector3(-.9f,0,0);
				
				descriptionText.text = "UNLIMITED BULLETS AND MISSILES";
			}
			
			break;
			
		default:
			
			scrollBox.position = new Vector3(0,0,0);
			
			descriptionText.text = "BULLETS ONLY";
			
			break;
		}
		
		int bought = 0;
		
		if(hasFighter){
			bought ++;
			fighterPlane.texture = fighterUnlocked;
			unlock1.enabled = false;
		}
		else{
			
			fighterPlane.texture = fighterLocked;
			unlock1.enabled = true;
		}
		
		if(hasBomber){
			bought ++;
			bomberPlane.texture = bomber;
			unlock2.enabled = false;
		}
		else{
			bomberPlane.texture = bomberLocked;
			unlock2.enabled = true;
		}
		
		if(bought == 2){
			restoreButton.enabled = false;
		}
		
	}
	
	void CheckSound(){
		
		if(_managerAudio.canPlaySound){
			sound.texture = onImage;
		}
		else
			sound.texture = offImage;
	}
	
	/// <summary>
	/// Resets missile state for the plane about to fly: an owned Fighter gets 20 missiles with a
	/// visible counter, an owned Bomber gets 10000 with the counter hidden, and Stealth or an
	/// unowned plane gets no missile button.
	/// </summary>
	public void CheckMissilePower(JetFighter fighter){
		
		lastMissileFireTime = 0f;
		
		canLaunchMissile = false;

		switch(fighter){
		case JetFighter.Stealth:
			
			canLaunchMissile = false;
			
			break;
		case JetFighter.Fighter:
			
				if(hasFighter){
					
					canLaunchMissile = true;
					
					missile.enabled = true;
					
					_missileCount = 20;
					
					Color temp = missile.color;
					
					temp.a = 1;
					
					missile.color = temp;
					
					missileCountText.enabled = true;
				}
			
			break;
		case JetFighter.Bomber:
			
				if(hasBomber){
				
					missile.enabled = true;
					
					canLaunchMissile = true;
					
					_missileCount = 10000;
					
					Color temp = missile.color;
					
					temp.a = 1;
					
					missile.color = temp;
					
					missileCountText.enabled = false;
				}
			
			break;
		}
		
		if(!canLaunchMissile){
			
			missile.enabled = false;
			
			missileCountText.enabled = false;
		}
		else
			missileCountText.text = string.Empty+_missileCount;
	}
	
	/// <summary>
	/// Shows the sound-effects toggle state, as CheckSound does for music.
	/// </summary>
	void CheckEffect(){
		
		if(_managerAudio.canPlayFX){
			soundFX.texture = onImage;
		}
		else{
			soundFX.texture = offImage;
		}
	}
	
	
	/// <summary>
	/// Each frame this handles the Android back key, walks the touches and then runs the
	/// plane-selection pager.
	/// </summary>
	void Update () {
		
		bool canDetect = true;
		
		if (Application.platform == RuntimePlatform.Android){
			
			if(Input.GetKeyUp(KeyCode.Escape)){
				if(Chartboost.CBBinding.onBackPressed()){
					return;
				} else {
					// No ads to show, so close the game.
					Application.Quit();
				}
			}
		}
		
		bool swipingToTheSide = false;
		
		bool released = false;
		
		float deltaDistance = 0;
		
		Vector3 currentPos = scrollBox.position;
		
		foreach(Touch touch in Input.touches){
			
			switch(touch.phase){
				
			case TouchPhase.Began:
				
				if(touchID == -1){
					touchID = touch.fingerId;
				}
				
				startPos = touch.position;
				canScroll = false;
				break;
				
			case TouchPhase.Moved:
				
				if(currentUI == MainGUI.SelectPlane){
					
					// Dragging moves the box by a tenth of the finger's pixel delta, scaled by
					// frame time, and clamps it between -0.9 and 0, the two end pages.
					currentPos.x += (touch.deltaPosition.x *0.1f*Time.deltaTime);
					
					currentPos.x = Mathf.Clamp(currentPos.x,-.9f,0);
					
					scrollBox.position = currentPos;
					
				}
				
				canScroll = false;
				
				break;
				
			case TouchPhase.Ended:
				
				Vector3 pos = touch.position;
				
				released = true;
				
				if(currentUI == MainGUI.SelectPlane){
					
					// A release counts as a sideways swipe only when it travelled more than
					// comfortZone pixels, and more horizontally than vertically. For example, a
					// start at (100,200) and an end at (160,210) give a distance of about 61, with
					// dx 60 greater than dy 10, so this is a swipe.
					float distance = Vector2.Distance (startPos, pos);
					
					if(distance > comfortZone){
						
						deltaDistance = pos.x - startPos.x;
						
						float heightDistance = pos.y-startPos.y;
						
						if(Mathf.Abs(deltaDistance) > Mathf.Abs(heightDistance)){
							
							swipingToTheSide = true;
						}
					}
				}
				
				if(currentUI == MainGUI.SelectPlane){
					
					canScroll = true;
					
				}
				
				else
					canScroll = false;
				
				// Every ended touch is also treated as a tap on the current screen's buttons.
				if(canDetect){										//Identificar Botões
					
					CheckUI(touch);
				}
				
				break;
				
			case TouchPhase.Canceled:
				
				break;	
			}
		}
		
		if(canScroll){
			
			// page starts from the current selection each frame; a swipe moves it by one (leftward
			// finger travel goes to the next plane) and clamps it to 0..2.
			page = jetSelected;
			
			if(swipingToTheSide){
				
				if(deltaDistance <0){
					page ++;
				}
				else{
					
					page --;
				}
				
				page = Mathf.Clamp(page,0,2);
				
			}
			
			// The box position picks the page only on the frame the touch is released. Later
			// frames keep the selection while the box moves to it.
			else if(released && currentPos.x > -.25f){
				page = 0;
			}
			
			else if(released && currentPos.x > -.69f){
				// The thresholds lie between the page offsets 0, -0.45 and -0.9; a box released at
				// -0.5 lands on page 1.
				page = 1;
			}
			
			else if(released){
				page = 2;
			}
			
			string description = string.Empty;
			
			switch(page){
			case 0:
				
				// MoveTowards moves at most Time.deltaTime units per frame, so one unit per
				// second; from -0.5 the box reaches -0.45 in 0.05 seconds.
				scrollBox.position = Vector3.MoveTowards(currentPos,new Vector3(0,currentPos.y,currentPos.z),Time.deltaTime);
				description = "BULLETS ONLY";
				
				break;
			case 1:
				
				scrollBox.position = Vector3.MoveTowards(currentPos,new Vector3(-.45f,currentPos.y,currentPos.z),Time.deltaTime);
				description = "BULLETS AND LIMITED MISSILES";
				
				break;
			default:
				
				scrollBox.position = Vector3.MoveTowards(currentPos,new Vector3(-.9f,currentPos.y,currentPos.z),Time.deltaTime);
				description = "UNLIMITED BULLETS AND MISSILES";
				
				break;
			}
			
			// A new page becomes the saved selection, plays the swipe sound and restarts the typed
			// description. StopAllCoroutines halts every coroutine on this component, including an
			// unfinished EditText.
			if(jetSelected != page){
				
				jetSelected = page;
				
				PlayerPrefs.SetInt("plane",jetSelected);
				
				_managerAudio.PlayEffect(SoundEffect.Swipe);
				
				canEdit = false;
				
				StopAllCoroutines();
				
				// EditText reads the shared index charIndex, so it must restart at 0 for the new text.
				charIndex=0;
				
				canEdit = true;
				
				descriptionText.text = string.Empty;
				
				StartCoroutine(EditText(description.ToCharArray()));
			}
		}
		
		// Outside the pager, a page set elsewhere, such as 1 or 2 by the ownership setters,
		// becomes the saved selection here.
		if(jetSelected != page){
			
			jetSelected = page;
			
			PlayerPrefs.SetInt("plane",jetSelected);
		}
	}
	
	#region Check UI
	/// <summary>
	/// Hit-tests one ended touch against the buttons of the screen in _currentGUI; within a screen
	/// the first matching button wins.
	/// </summary>
	void CheckUI(Touch touch){															//Controle dos botões
		
		Vector2 pos = touch.position;
		
		switch(_currentGUI){
			
		case MainGUI.MainMenu:
			
			if(play.HitTest(pos)){ currentUI = MainGUI.SelectPlane; _managerAudio.PlayEffect(SoundEffect.Button); }
			
			else if(settings.HitTest(pos)){ currentUI = MainGUI.Settings; _managerAudio.PlayEffect(SoundEffect.Button); }
			
			else if(moreApps.HitTest(pos)){ Chartboost.CBBinding.showMoreApps(); _managerAudio.PlayEffect(SoundEffect.Button); }
			
			else if(leaderboard.HitTest(pos)){ PlayGamesPlatform.Instance.ShowLeaderboardUI(); _managerAudio.PlayEffect(SoundEffect.Button); }
			
			break;
			
		case MainGUI.SelectPlane:
			if(SPlay.HitTest(pos)){
				
				// Stealth is playable without ownership; Fighter and Bomber must be owned,
				// otherwise the unlock alert opens.
				if(jetSelected == (int)JetFighter.Stealth || (jetSelected == (int)JetFighter.Fighter && hasFighter) || (jetSelected == (int)JetFighter.Bomber && hasBomber)){
					
					currentUI = MainGUI.GameMenu;
					
				}
				else
					currentUI = MainGUI.PlaneAlert;
				
				_managerAudio.PlayEffect(SoundEffect.Button);
				
				
			}
			
			else if(!changingPlane && SBack.HitTest(pos)){ currentUI = MainGUI.MainMenu; _managerAudio.PlayEffect(SoundEffect.Button); }
			
			else if(!_hasFighter && unlock1.HitTest(pos)){  isOverMenu = false; chosenjet = JetFighter.Fighter; currentUI = MainGUI.PurchaseMenu; _managerAudio.PlayEffect(SoundEffect.Button); }
			
			else if(!_hasBomber && unlock2.HitTest(pos)){ isOverMenu = false; chosenjet = JetFighter.Bomber;  currentUI = MainGUI.PurchaseMenu; _managerAudio.PlayEffect(SoundEffect.Button); }
			
			else if(restoreButton.HitTest(pos)){
				
				// Restore asks SmartIAP to replay past purchases, which come back through
				// OnPurchased; with both planes owned the tap is ignored.
				if(hasBomber && hasFighter)
					return;
				
				_managerAudio.PlayEffect(SoundEffect.Button);
				
				SmartIAP.Instance().RestoreCompletedTransactions();

			}
			
			break;
			
		case MainGUI.Settings:
			
			if(sound.HitTest(pos))		{ _managerAudio.canPlaySound = !_managerAudio.canPlaySound; CheckSound(); _managerAudio.PlayEffect(SoundEffect.Button); }
			
			else if(soundFX.HitTest(pos))			{ _managerAudio.canPlayFX = !_managerAudio.canPlayFX; CheckEffect(); _managerAudio.PlayEffect(SoundEffect.Button); }
			
			else if(setBack.HitTest(pos)) { currentUI = MainGUI.MainMenu; _managerAudio.PlayEffect(SoundEffect.Button); }
			
			break;
			
		case MainGUI.GameMenu:
			
			if(pause.HitTest(pos)){ currentUI = MainGUI.Pause;_managerAudio.PlayEffect(SoundEffect.Button); }
			
			else if(canLaunchMissile && missile.HitTest(pos)){
				
				float newTime = Time.time;
				
				// Missiles need canLaunchMissile; the time since lastMissileFireTime is truncated
				// to whole seconds before the 0.7 comparison, so at least one full second must
				// have passed.
				int result = (int)(newTime - lastMissileFireTime);
				
				if(result>.7f)
					_managerEnemy.LaunchMissile();
				
			}
			
			else if(fire.HitTest(pos)){
				
				float newTime = Time.time;
				
				// Bullets are limited to one per 0.15 seconds of game time; taps that come closer
				// together are ignored.
				if(newTime-fireTime > .15f){
					
					fireTime = newTime;
					
					_managerEnemy.SpawnBullet();
					
					_managerAudio.PlayEffect(SoundEffect.Fire);
				}
			}
			break;
			
		case MainGUI.Pause:
			
			if(Quit.HitTest(pos)){
				
				// goingFromGame makes the MainMenu branch hide the in-game popups and restore the
				// GUI camera layers; collision detection is switched off before the game stops.
				goingFromGame = true;
				
				player.candetectCollision = false;
				
				currentUI = MainGUI.MainMenu;
				
				_managerAudio.PlayEffect(SoundEffect.Button);
				
				_managerGame.StopGame();
				
			}
			
			else if(Resume.HitTest(pos)){
				
				resuming = true;
				
				currentUI = MainGUI.GameMenu;
				
				_managerAudio.PlayEffect(SoundEffect.Button);
				
			}
			
			else if(changePlane.HitTest(pos)){
				
				// changingPlane makes SelectPlane hide the pause menu and Back button, and makes
				// the next GameMenu create a new player for the chosen plane.
				changingPlane = true;
				
				currentUI = MainGUI.SelectPlane;
				
				_managerAudio.PlayEffect(SoundEffect.Button);

			}
			
			break;
			
		case MainGUI.GameOver:
			
			if(main_menu.HitTest(pos)){ 
				
				goingFromGame = true;
				
				_managerAudio.PlayEffect(SoundEffect.Button);
				
				currentUI = MainGUI.MainMenu;
				
				_managerGame.StopGame();
				
			}
			
			else if(play_again.HitTest(pos)){
				
				// replaying is set before the transition so GameMenu restarts the game instead of
				// doing a fresh setup.
				replaying = true;
				
				_managerGame.StopGame();
				
				_managerAudio.PlayEffect(SoundEffect.Button);
				
				currentUI = MainGUI.GameMenu;
				
			}
			
			else if(getMoreLives.HitTest(pos)){
				
				// Stealth marks the more-lives offer, and isOverMenu lets No return to the
				// game-over screen.
				chosenjet = JetFighter.Stealth;
				
				isOverMenu = true;
				
				currentUI = MainGUI.PurchaseMenu;
				
				_managerAudio.PlayEffect(SoundEffect.Button);
				
				
			}
			break;
			
		case MainGUI.CongratsMenu:
			
			if(continueButton.HitTest(pos)){
				
				continuing = true;
				
				currentUI = MainGUI.GameMenu;
				
				_managerAudio.PlayEffect(SoundEffect.Button);
				
				
			}
			
			break;
			
		case MainGUI.PurchaseMenu:
			
			if(yes.HitTest(pos)){
				
				// Yes only starts the store purchase and leaves the popup open; a successful
				// purchase later closes it through the ownership setters or RestoreMenu.
				cancelledPurchase = false;
				
				switch(chosenjet){
				case JetFighter.Bomber:
					
					SmartIAP.Instance().Purchase("com.veldaria.fighterjetx.bomberjet");
				
					break;
					
				case JetFighter.Fighter:
					
					SmartIAP.Instance().Purchase("com.veldaria.fighterjetx.fighterjet");
					
					break;
					
				case JetFighter.Stealth:
					
					SmartIAP.Instance().Purchase("com.veldaria.fighterjetx.morelives");
					
					break;
					
				}
		
				_managerAudio.PlayEffect(SoundEffect.Button);
				
				
			}
			
			else if(no.HitTest(pos)){
				
				// cancelledPurchase tells the target screen to close only the purchase popup
				// instead of repeating its full setup.
				cancelledPurchase = true;
				
				if(isOverMenu){
					isOverMenu = false;
					currentUI = MainGUI.GameOver;
				}
				
				else
					currentUI = MainGUI.SelectPlane;
				

				
				_managerAudio.PlayEffect(SoundEffect.Button);

			}

			break;
			
		case MainGUI.PlaneAlert:
			
			// Use returns to plane selection and closes the alert; the unlock button buys the
			// selected plane, and its ownership setter then closes the alert.
			if(useButton.HitTest(pos)){
				
				currentUI = MainGUI.SelectPlane;
				
				_managerAudio.PlayEffect(SoundEffect.Button);
				
			}
			
			else if(unlock2Button.HitTest(pos)){
				
				switch((JetFighter)jetSelected){
					
				case JetFighter.Bomber:
					
					SmartIAP.Instance().Purchase("com.veldaria.fighterjetx.bomberjet");
					
					break;
					
				case JetFighter.Fighter:
					
					SmartIAP.Instance().Purchase("com.veldaria.fighterjetx.fighterjet");
					
					break;
				}

				_managerAudio.PlayEffect(SoundEffect.Button);
				
			}
			
			break;
			
		}
	}
	#endregion
	
	#region metodos
	
	/// <summary>
	/// Sends the score to Play Games; the callback only logs the outcome.
	/// </summary>
	private void ReportScore(long score, string leaderboardID) {
        Debug.Log("Reporting score " + score + " on leaderboard " + leaderboardID);

		PlayGamesPlatform.Instance.ReportScore(score,
                                               "LEADERBOARD_HIGHSCORE_ID",
											(bool success) => {
			Debug.Log(success ? "Reported score successfully" : "Failed to report score");
		});
    }
	
    /// <summary>
    /// Sets the active state of g and, recursively, of every descendant, so no child object keeps a
    /// state of its own.
    /// </summary>
    void ActivateChildren( GameObject g, bool a ) {
		g.SetActive(a);
		foreach (Transform b in g.transform) {
		    ActivateChildren(b.gameObject, a);
		}
	}
	#endregion	
}
