/*
 * Runs the game session: it moves between scenes through a shared state stack, keeps per-level
 * values such as the timer, gear and coins, and controls banner and interstitial ads. Start loads
 * player data and the sound setting, builds the state objects, sets the initial state and starts
 * the first load. The three loading coroutines follow one pattern: push the loading state, open
 * the Loading scene, wait one frame, add the target scene asynchronously, poll until it is done,
 * destroy the LOADING-tagged object, then change state. Update passes each frame to the current
 * state and opens the pre-close window on Escape.
 */
using UnityEngine;
using System.Collections;

/*** TYPES ***/

[System.Serializable]
public class Prefabs {
	/// <summary>
	/// Prefabs set in the Inspector. GameManager instantiates windowPreClose on Escape,
	/// windowMainMenu after the first load and windowLevelSelection after BackToMenu.
	/// </summary>
	public GameObject fxSkidmarks;
	public GameObject fxProgress;
	public GameObject fxKMH;
	public GameObject fxTrail;
	public GameObject windowPreClose;
	public GameObject windowMainMenu;
	public GameObject windowLevelSelection;
	public GameObject windowMessageBoxNoFunds;
	public GameObject windowMessageBoxNoMoreLevels;
	public GameObject windowVehicleInfoButton;
	public GameObject windowVehicleInfo;
	public GameObject windowCommands;
	public GameObject windowVictory;
	public GameObject windowDefeat;
}

/*** VARIABLES ***/

public class GameManager : Singleton<GameManager> {

	const float MIN_LOADING_TIME = 0.1f;

	public Prefabs prefabs;
	
	public int currentLevelIndex = 0;
	public int currentVehicleIndex = 0;
	int currentCameraIndex = 0;
	public float soundVolume = 1;
	public bool busCanMove = true;

	int currentColorIndex = 0;
	
	//Timer and level setting
	public int currentGear = 0;
	public float acumWheelRotation = 0;
	/// <summary>
	/// These defaults hold only until LoadLevelRoutine sets both values from the level index.
	/// </summary>
	float currentTime = 100;
	int currentLevel = 3;
	int coins = 0;
	
	public StateManager stateManager;
	public GameStates gameStates;
	
	//Trigger State
	public bool accelerating = false;
	public bool dropingMode = false;
	
	//Status Close
	public bool quitScreen = true;
	bool preCloseStatus = false;

	/// <summary>
	/// Fetched in Awake from this same GameObject, so that component must sit next to GameManager.
	/// </summary>
	GoogleMobileAdsDemoScript adsScript;
	/// <summary>
	/// showInterstitial does nothing unless interStitialCheck is true, and it clears the flag after
	/// showing.
	/// </summary>
	public bool guiCheck = false, interStitialCheck = false;
	/// <summary>
	/// True while the banner is hidden. showBanner and hideBanner flip it, so a repeated call makes
	/// no second ad call.
	/// </summary>
	public bool bannerPending = true;
	/// <summary>
	/// Set after an interstitial is shown. Update then requests a new one once the old one no
	/// longer reports as loaded.
	/// </summary>
	bool interstitialRequestCheck = false, interstitialPending = false;
	GameObject mainPosition;

	/// <summary>
	/// Static cache. Update looks it up by name each frame until it is found.
	/// </summary>
	public static GameObject guiIcons = null;
	
	/// <summary>
	/// The banner is requested and hidden at once, so it stays loaded but unseen until showBanner.
	/// The first interstitial is also requested here.
	/// </summary>
	void Awake() {
		adsScript = GetComponent<GoogleMobileAdsDemoScript>();
		adsScript.RequestBanner();
		adsScript.HideBanner();
		adsScript.RequestInterstitial();
	}

	
	/*** METHODS ***/
	void Start () {
		Time.timeScale = 1;
		//Initialize the PlayerInfo => see if the player already played or not
		PlayerInfo.Init();
		// currentPlay cycles 1 to 4 across launches, and the count is saved each time.
		PlayerInfo.currentPlay++;
				
		if(PlayerInfo.currentPlay > 4){
			PlayerInfo.currentPlay = 1;
		}
		
		PlayerInfo.SaveValues();
		
		//Sound Enable
		if(PlayerInfo.soundOn){
			NGUITools.soundVolume = 1;
			soundVolume = 1;
		}else{
			NGUITools.soundVolume = 0;
			soundVolume = 0;
		}
		
		// Levels start from the furthest unlocked level.
		currentLevelIndex = PlayerInfo.currentUnlockedLevel;
		
		stateManager = new StateManager();
		// instantiate new state objects
		gameStates.initial = new Initial();
		gameStates.actionPhase = new ActionPhase();
		gameStates.pause = new Pause();
		gameStates.victory = new Victory();
		gameStates.defeat = new Defeat();
		gameStates.loading = new Loading();
		
		// our game's initial state
		stateManager.SetState(gameStates.initial);
		
		// start loading main menu
		StartCoroutine(InitialLoading());
		// Followed by LateUpdate.
		mainPosition = GameObject.FindGameObjectWithTag("VEHICLE");
	}

	void Update() {

		if(guiIcons == null){
			guiIcons = GameObject.Find("vehicleFuelUI");
		}
		// pass it through to the current state
		stateManager.GetCurrentState().Update();
		if(interStitialCheck == false && !adsScript.interstitial.IsLoaded() && interstitialRequestCheck){
			adsScript.RequestInterstitial();
			interstitialRequestCheck = false;
		}
		//Quit from the game by pressing escape key!
		if(Input.GetKeyDown(KeyCode.Escape)){
			if (!isPreCloseOpen()){
				if(guiIcons != null){
					guiIcons.SetActive(false);
				}
				Instantiate( Instance.prefabs.windowPreClose );
				setPreClose(true);
				showBanner();
				// Freezes physics and timed updates while the pre-close window is open. Start sets
				// the time scale back to 1.
				Time.timeScale = 0;
				// When the scene holds rotatingTractor, its body and four wheels are hidden behind
				// the window.
				if(GameObject.Find("rotatingTractor")){
					GameObject.Find("body").renderer.enabled = false;	
					GameObject.Find("Whl RL").renderer.enabled = false;	
					GameObject.Find("Whl RR").renderer.enabled = false;	
					GameObject.Find("Whl FL").renderer.enabled = false;	
					GameObject.Find("Whl FR").renderer.enabled = false;
				}
			}
		}		
	}
	public void showBanner(){
		if (bannerPending){
			adsScript.ShowBanner();
			bannerPending = false;
		}
	}
	public void hideBanner(){
		if (!bannerPending){
			adsScript.HideBanner();
			bannerPending = true;
		}
	}
	public void showInterstitial() {
		if (interStitialCheck)
		{
			adsScript.ShowInterstitial();
			interstitialRequestCheck = true;
			interStitialCheck = false;
		}
	}
	void OnDestroy(){
		adsScript.DestroyBanner();
		adsScript.DestroyInterstitial();
	}
	/// <summary>
	/// Keeps this object at the vehicle's position. While no VEHICLE-tagged object exists, it
	/// searches again every frame.
	/// </summary>
	void LateUpdate(){
		if(mainPosition){
		this.gameObject.transform.position = mainPosition.transform.position;
		}else{
			mainPosition = GameObject.FindGameObjectWithTag("VEHICLE");
		}
	}
	
	IEnumerator InitialLoading() {
		// show loading screen
		stateManager.PushState(gameStates.loading);
		
		// LoadLevel drops every open scene. Yielding one frame lets Loading show before the
		// additive load starts.
		Application.LoadLevel("Loading");
		
		// wait for loading screen
		yield return null;
		
		// prepare loading
		AsyncOperation asyncOperation = Application.LoadLevelAdditiveAsync("MainMenu");
		float loadingTime = 0;
		
		// wait until level loading is done
		do {
			loadingTime += Time.deltaTime;
			yield return null;
		} while(!asyncOperation.isDone);
		
		// destroy loading gameObject!!
		DestroyImmediate(GameObject.FindGameObjectWithTag("LOADING"));
		// After the menu is spawned, PopState returns to the state below loading, which is the
		// initial state set in Start.
		Instantiate( prefabs.windowMainMenu );
		
		// back to previous state
		stateManager.PopState();
	}
	
	public void LoadLevel(int levelIndex) {
		Singleton<GameManager>.Instance.currentLevelIndex = levelIndex;
		StartCoroutine(LoadLevelRoutine());
	}
	
	IEnumerator LoadLevelRoutine() {
		//Inicializing variable for each new level
		currentGear = 0;
		accelerating = false;
		acumWheelRotation = 0;
		
		//Intializing Timer variables
		currentTime = Singleton<GameManager>.Instance.currentLevelIndex*300-100*(Singleton<GameManager>.Instance.currentLevelIndex-1);
		// With the timer line above, level 1 gets 300 - 0 = 300 and level 2 gets 600 - 100 = 500,
		// so each level adds 200. currentLevel is index*3, so level 2 gives 6.
		currentLevel = Singleton<GameManager>.Instance.currentLevelIndex*3;
		// show loading screen
		stateManager.PushState(gameStates.loading);
		
		// The scene name pads the index to three digits, so index 7 loads "Level007".
		Application.LoadLevel("Loading");
		
		// wait for loading screen
		yield return null;
		
		// prepare loading
		AsyncOperation asyncOperation = Application.LoadLevelAdditiveAsync("Level"+Singleton<GameManager>.Instance.currentLevelIndex.ToString("000"));
		// Unlike InitialLoading, the loading state is not popped here. actionPhase is pushed on
		// top of it.
		float loadingTime = 0;
		
		// wait until level loading is done
		do {
			loadingTime += Time.deltaTime;
			yield return null;			
		} while(!asyncOperation.isDone);
		
		// destroy loading gameObject!!
		DestroyImmediate(GameObject.FindGameObjectWithTag("LOADING"));
		
		// start action phase!
		stateManager.PushState(gameStates.actionPhase);
	}	
	
	public void BackToMenu() {
		StartCoroutine(BackToMenuRoutine());
	}
	
	IEnumerator BackToMenuRoutine() {
		// show loading screen
		stateManager.PushState(gameStates.loading);
		
		Application.LoadLevel("Loading");
		
		// wait for loading screen
		yield return null;
		
		// prepare loading
		AsyncOperation asyncOperation = Application.LoadLevelAdditiveAsync("MainMenu");
		float loadingTime = 0;
		
		// wait until level loading is done
		do {
			loadingTime += Time.deltaTime;
			yield return null;
		} while(!asyncOperation.isDone);
		
		// destroy loading gameObject!!
		DestroyImmediate(GameObject.FindGameObjectWithTag("LOADING"));
		// SetState replaces the stack state with initial instead of popping, so the level states
		// pushed earlier are left behind.
		stateManager.SetState(gameStates.initial);
		Instantiate( prefabs.windowLevelSelection );
	}
	
	public void IncrementLevel() {
		// The unlocked level is raised and saved only when the new index goes past it. Replaying
		// an older level saves nothing.
		currentLevelIndex++;
		if(currentLevelIndex > PlayerInfo.currentUnlockedLevel){
			PlayerInfo.currentUnlockedLevel = currentLevelIndex;
			PlayerInfo.SaveValues();
		}
	}

	public bool isPreCloseOpen() {
		return preCloseStatus;
	}
	
	public void setPreClose(bool state) {
		preCloseStatus = state;
	}
	
	public int GetCurrentCameraIndex() {
		return currentCameraIndex;
	}
	
	public void SetCurrentCameraIndex(int index) {
		currentCameraIndex = index;
	}
	
	public int GetVehicleCurrentColor(){
		return currentColorIndex;
	}
	
	public void SetVehicleCurrentColor(int colorIndex){
		currentColorIndex = colorIndex;
	}
	
	
	//Getting and setting Timer variables!
	public float GetCurrentTime(){
		return currentTime;
	}
	
	public void SetCurrentTime(float newTime){
		currentTime = newTime;
	}
	
	public int GetCurrentLevel(){
		return currentLevel;
	}
	
	public void SetCurrentLevel(int lv){
		currentLevel = lv;
	}
	
	/// <summary>
	/// Coins live only in memory here and are not saved through PlayerInfo.
	/// </summary>
	public int GetCoins() {
		return coins;
	}
	
	public void SetCoins(int newCoins) {
		coins = newCoins;
	}
}
