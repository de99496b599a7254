/*
 * Runs one level of a 2D driving game. Awake loads the track prefab for the static currentLevel
 * from Resources, finds scene managers by object name and resets the vehicle; Start then begins
 * play or respawns. Update eases vehicle movement, camera zoom and motor pitch toward targets
 * chosen by the left and right flags, which the UI press and release handlers set, and it refills
 * the boost button. Crash, end-of-level, pause and scene-change handlers turn off input, save
 * progress through GameSettings and give a scene name to the LoadingAnimation object, which does
 * the loading; the static fields keep their values across scene reloads.
 */
using UnityEngine;
using System.Collections;
using UnityEngine.UI;

public class GameSceneManager : MonoBehaviour {

	/// <summary>
	/// Counts scene loads: Awake adds one each time, and EndGamePrep sets it back to 0 when it
	/// shows the garage panel.
	/// </summary>
	public static int gameCount = 0;
	public bool gameStarted;
	public bool left, right;
	public Vehicle2DController vehicle2DController;
	public Camera camera;
	public Vector2 lastCheckPoint;
	public Transform startPosition;
	/// <summary>
	/// Set to 1 by L1, 0 by R1 and -1 by EndGamePrep and ResetVehicleForce.
	/// </summary>
	public int lastButtonIsRight = -1;
	public GameObject inGameUI;
	/// <summary>
	/// Picks the track prefab "Tracks/&lt;n&gt;", the index into levelStarts and levelUnlocked, and
	/// the scene that RetryLevel and NextLevel load.
	/// </summary>
	public static int currentLevel;
	public static int maxLevel;
	private GameSettings gameSettings;
	public EndGamePanelAnimationScript endGamePanelScript;
	public GameObject nextButton;
	private GameObject vehicle;
	public bool vehicleCrashed;
	public GameObject destroyObjects;
	public GameObject pausepanel;
	public Text cointext, flipCounText;
	public GameObject zeroPos, zeroPosStart;
	private int flipCount;
	public Button nextLevel;
	public SpriteRenderer ben;
	public Image leftImage, rightImage;
	public SoundManager sm;
	public MusicManager mm;
	private bool useBoost;
	/// <summary>
	/// useBoost and timer drive the boost cooldown in Update.
	/// </summary>
	private float boostTimer;
	private float timer;
	public Button boostButton;
	public GameObject soundButton, sfxButton;
	public GameObject coinLerpPos, worldSpaceLerpPos;
	public Camera cam;
	public LoadingAnimation loading;
    public GameObject l, r, b , garagepane;
    public int crashcount;
    public BackToGarage backtogarage;
    public GoogleAnalyticsV3 googleAnalytics;


    void Awake()
    {
        googleAnalytics = GameObject.Find("GAv3").GetComponent<GoogleAnalyticsV3>();
        googleAnalytics.LogScreen(Application.loadedLevelName);
        worldSpaceLerpPos.transform.parent = cam.transform;
        worldSpaceLerpPos.transform.position = cam.ScreenToWorldPoint(coinLerpPos.transform.position);
        sm = GameObject.Find("SoundManager").GetComponent<SoundManager>();
        mm = GameObject.Find("MusicManager").GetComponent<MusicManager>();
        // LoadTrack must run before ResetVehicleForce, which moves the vehicle to startPosition,
        // and LoadTrack is what sets that field.
        LoadTrack();
        // Time.timeScale is global and survives scene loads, so a level left from the pause panel
        // (timeScale 0) would otherwise start frozen.
        Time.timeScale = 1;
        gameSettings = GameObject.Find("GameSettings").GetComponent<GameSettings>();
        vehicle = GameObject.Find("Vehicle");
        vehicle2DController = vehicle.GetComponent<Vehicle2DController>();
        vehicle2DController.coinCount = 0;
        vehicle2DController.coinLerpPos = worldSpaceLerpPos;

        ResetVehicleForce();

        Debug.Log("max level = " + maxLevel);
        Debug.Log("current level = " + currentLevel);

        sm.Awake();
        mm.IngameUIChanger();


        gameCount++;
    }

	// Use this for initialization
	void Start () {
		sm.PlayMotor();
		// A non-zero lastCheckPoint (for example one set in the inspector) takes the respawn path,
		// which moves the vehicle only if gameStarted is already true; otherwise StartGame records
		// the start position as the checkpoint.
		if(lastCheckPoint != Vector2.zero)
			RespawnObject();
		else
			StartGame();
	}
	
	// Update is called once per frame
	void Update () {
		if(gameStarted)
		{
			if(left)
			{
				// Lerp with t = k * deltaTime closes a fixed share of the gap each frame: at 60
				// fps, 5 * (1/60) is about 0.083, so movement covers about 8% of its distance to 1
				// per frame. Holding a button zooms the camera out to 11 and raises the motor
				// pitch to 2.3.
				vehicle2DController.movement = Mathf.Lerp(vehicle2DController.movement, 1, 5 * Time.deltaTime);
				camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, 11, Time.deltaTime / 2);
				sm.audioSourceMotor.pitch = Mathf.Lerp(sm.audioSourceMotor.pitch , 2.3f, 2*Time.deltaTime); 
			}
			else if(right)
			{
				// Right drives movement toward -1 at twice the rate that left uses.
				vehicle2DController.movement = Mathf.Lerp(vehicle2DController.movement, -1, 10 * Time.deltaTime);
				camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, 11, Time.deltaTime / 2);
				sm.audioSourceMotor.pitch = Mathf.Lerp(sm.audioSourceMotor.pitch , 2.3f, 2*Time.deltaTime);
			}
			else
			{
				// With no button held, the movement settles to 0, the zoom to 10 and the pitch to
				// 1.2.
				vehicle2DController.movement = Mathf.Lerp(vehicle2DController.movement, 0, Time.deltaTime * 10);
				camera.orthographicSize = Mathf.Lerp(camera.orthographicSize, 10, Time.deltaTime * 2);
				sm.audioSourceMotor.pitch = Mathf.Lerp(sm.audioSourceMotor.pitch , 1.2f, 5*Time.deltaTime);
			}

			if(useBoost)
			{
				timer += Time.deltaTime;
				// MoveTowards(0, 1, timer / 20) gives min(timer / 20, 1), so the fill rises from 0
				// to 1 over 20 seconds; at timer = 5 it is 0.25. The cooldown advances only while
				// gameStarted is true.
				boostButton.image.fillAmount = Mathf.MoveTowards(0, 1, timer / 20);
				if(timer > 1)
				{
					// After one second the turbo particles under child 8 stop; the call repeats
					// every frame until the cooldown ends.
					vehicle2DController.gameObject.transform.GetChild(8).GetChild(0).GetComponent<ParticleSystem>().Stop();
                   
					// Becomes true once timer reaches 20, which ends the boost state and lets the
					// button be pressed again.
					if(boostButton.image.fillAmount >= 1)
					{
						useBoost = false;
						boostButton.interactable = true;
						timer = 0;
					}
				}
			}
		}
	}

	/// <summary>
	/// In the track prefab, child 0 marks the start, and child 1 holds the flags and checkpoints.
	/// Each of those children gets this manager as gm; FinalFlagScript is checked first, and
	/// children with neither script are skipped.
	/// </summary>
	private void LoadTrack()
	{
		GameObject go = Instantiate(Resources.Load("Tracks/" + currentLevel, typeof(GameObject))) as GameObject;
		startPosition = go.transform.GetChild(0).transform;

		for(int i = 0 ; i < go.transform.GetChild(1).childCount ; i++)
		{
			if(go.transform.GetChild(1).GetChild(i).gameObject.GetComponent<FinalFlagScript>())
				go.transform.GetChild(1).GetChild(i).gameObject.GetComponent<FinalFlagScript>().gm = gameObject.GetComponent<GameSceneManager>();
			else if(go.transform.GetChild(1).GetChild(i).gameObject.GetComponent<CheckPoint>())
				go.transform.GetChild(1).GetChild(i).gameObject.GetComponent<CheckPoint>().gm = gameObject.GetComponent<GameSceneManager>();

		}
	}

	/// <summary>
	/// Press handler for the left control (inGameUI child 1): sets the left flag, tints the image
	/// grey and scales it up over 0.3 s, ignoring timeScale so it works while paused. L2 is the
	/// matching release and restores white and the rest scale.
	/// </summary>
	public void L1()
	{
		left = true;
		lastButtonIsRight = 1;
		inGameUI.transform.GetChild(1).GetChild(0).gameObject.GetComponent<Image>().color = new Color(190/255.0f,190/255.0f,190/255.0f,1.0f);
		iTween.ScaleTo(inGameUI.transform.GetChild(1).GetChild(0).gameObject, iTween.Hash("x",1.9f,"y",1.9f,"z",1.9f,"easetype",iTween.EaseType.linear,"time",0.3f,"ignoretimescale",true));
	}

	public void L2()
	{
		left = false;
		inGameUI.transform.GetChild(1).GetChild(0).GetComponent<Image>().color = Color.white;
		iTween.ScaleTo(inGameUI.transform.GetChild(1).GetChild(0).gameObject, iTween.Hash("x",1.691731,"y",1.691731,"z",1.691731,"easetype",iTween.EaseType.linear,"time",0.3f,"ignoretimescale",true));
	}

	/// <summary>
	/// Press handler for the right control (inGameUI child 0), paired with R2 in the same way as L1
	/// and L2.
	/// </summary>
	public void R1()
	{
		right = true;
		lastButtonIsRight = 0;
		inGameUI.transform.GetChild(0).GetChild(0).GetComponent<Image>().color = new Color(190/255.0f,190/255.0f,190/255.0f,1.0f);
		iTween.ScaleTo(inGameUI.transform.GetChild(0).GetChild(0).gameObject, iTween.Hash("x",1.8f,"y",1.8f,"z",1.8f,"easetype",iTween.EaseType.linear,"time",0.3f,"ignoretimescale",true));
	}
	public void R2()
	{
		right = false;
		inGameUI.transform.GetChild(0).GetChild(0).GetComponent<Image>().color = Color.white;
		iTween.ScaleTo(inGameUI.transform.GetChild(0).GetChild(0).gameObject, iTween.Hash("x",1.612633f,"y",1.612633f,"z",1.612633f,"easetype",iTween.EaseType.linear,"time",0.3f,"ignoretimescale",true));
	}

	public void StartGame()
	{
		camera.GetComponent<CameraFollower>().target = vehicle2DController.gameObject;
		camera.GetComponent<CameraFollower>().enabled = true;
		// From here on, respawns without a checkpoint go back to the track start.
		lastCheckPoint = startPosition.position;
		gameStarted = true;
	}

	public void RespawnObject()
	{
		sm.PlayMotor();
		// Puts the vehicle one unit above the checkpoint. After EndGamePrep clears gameStarted
		// this does nothing.
		if(gameStarted)
			vehicle2DController.gameObject.transform.position = new Vector2(lastCheckPoint.x, lastCheckPoint.y + 1);
	}

    public void RetryLevel()
    {
        // Levels below 7 use GameScene, 7 to 11 use GameSceneCity and 12 to 19 use GameSceneIce;
        // for 20 or more, sceneName keeps its previous value. currentLevel does not change, so the
        // reloaded scene loads the same track.
        if (currentLevel < 7)
        {
            loading.sceneName = "GameScene";
        }
        else if (currentLevel < 12)
        {
            loading.sceneName = "GameSceneCity";

        }
        else if (currentLevel < 16)
        {
            loading.sceneName = "GameSceneIce";

        }
        else if (currentLevel < 20)
        {
            loading.sceneName = "GameSceneIce";

        }

        loading.goingToNextScene = true;
        loading.gameObject.SetActive(true);
    }

   
	public void Reset()
    {
        // SaveAndLoad writes the prefs and then reruns GameSettings.Awake, which reloads them from
        // the file.
        GarageManager.goToLevelSelect = true;
        
        gameSettings.SaveAndLoad();

        // Moves the parents of the sound manager and of the vehicle under destroyObjects before
        // MainScene loads.
        sm.gameObject.transform.parent.SetParent(destroyObjects.transform);
        vehicle2DController.gameObject.transform.parent.SetParent(destroyObjects.transform);
        loading.sceneName = "MainScene";
        loading.gameObject.SetActive(true);
    }

    /// <summary>
    /// Same as Reset but without saving the prefs first.
    /// </summary>
    public void Reset2()
    {
        GarageManager.goToLevelSelect = true;

        sm.gameObject.transform.parent.SetParent(destroyObjects.transform);
        vehicle2DController.gameObject.transform.parent.SetParent(destroyObjects.transform);
        loading.sceneName = "MainScene";
        loading.gameObject.SetActive(true);
    }

    public void NextLevel()
    {
        // Increments first, so the scene choice uses the new level: going from 6 to 7 switches to
        // GameSceneCity.
        currentLevel++;
       
        if (currentLevel < 7)
        {
            loading.sceneName =  "GameScene";
        }
        else if (currentLevel < 12)
        {
            loading.sceneName = "GameSceneCity";

        }
        else if (currentLevel < 16)
        {
            loading.sceneName = "GameSceneIce";

        }
        else if (currentLevel < 20)
        {
            loading.sceneName = "GameSceneIce";

        }

        loading.goingToNextScene = true;
        loading.gameObject.SetActive(true);
    }

	public void EndGamePrep()
	{
		sm.StopMotor();
		coinLerpPos.SetActive(false);
		lastButtonIsRight = -1;
		sm.PlaySound(12);
		L2();
		// Releasing both buttons clears the left and right flags and restores the button visuals.
		R2();
		gameStarted = false;
		camera.gameObject.GetComponent<CameraFollower>().enabled = false;
		vehicle2DController.movement = 0;
		// Toggling runs the controller's OnDisable, OnEnable and OnDisable in turn, so it ends
		// disabled.
		vehicle2DController.enabled = false;
		vehicle2DController.enabled = true;
		vehicle2DController.enabled = false;
		// Children 0 and 1 are the wheels, the same bodies that ResetVehicleForce resets.
		vehicle.transform.GetChild(0).gameObject.GetComponent<Rigidbody2D>().Sleep();
        vehicle.transform.GetChild(1).gameObject.GetComponent<Rigidbody2D>().Sleep();
		inGameUI.SetActive(false);

		int coinCollected = vehicle2DController.coinCount;

		if(coinCollected == 0)
		{
			nextButton.GetComponent<Button>().interactable = false;
		}
		
		gameSettings.gamePrefs.totalCoin += coinCollected;

		// 0 to 9 coins give 0 stars, 10 to 19 give 1, 20 to 29 give 2 and 30 or more give 3; for
		// example, 25 coins earn 2.
		int star = 0;
		if(coinCollected < 10)
				star = 0;
			else if(coinCollected < 20)
				star = 1;
			else if(coinCollected < 30)
				star = 2;
			else if(coinCollected >= 30)
				star = 3;

		// Keeps the best rating: a lower result never overwrites it. The default arrays hold 25
		// entries, so currentLevel and currentLevel + 1 must stay below 25.
		if(gameSettings.gamePrefs.levelStarts[currentLevel] < star)
		{
			gameSettings.gamePrefs.levelStarts[currentLevel] = star;
		}
		if(currentLevel == maxLevel)
		{
			nextButton.SetActive(false);
		}
		//Collecting atleast one coin, to unlock next level
		else if(coinCollected >0)
		{
			gameSettings.gamePrefs.levelUnlocked[currentLevel + 1] = true;
		}

		endGamePanelScript.coinCollected = coinCollected;

        // The garage panel replaces the end panel when the total is at least 50 coins, the panel
        // is not already showing and there have been at least three scene loads since it last
        // appeared.
        if(gameSettings.gamePrefs.totalCoin >= 50 && !garagepane.activeInHierarchy && gameCount >= 3)
        {
            garagepane.SetActive(true);
            gameCount = 0; 

        }
        else
        {
            endGamePanelScript.gameObject.SetActive(true);
        }


	}

    /// <summary>
    /// Runs the same two-second respawn sequence that VehicleCrashed starts when it does not show
    /// the back-to-garage panel.
    /// </summary>
    public void ContToPlay()
    {
        StartCoroutine(CrashDelay());
    }

	public void VehicleCrashed()
	{
        // The first two crashes respawn automatically after two seconds. The third shows the
        // back-to-garage panel instead and resets the count, except on level 1 or while the garage
        // panel is active.
        crashcount++;
		L2();
		R2();
		vehicleCrashed = true;
		left = right = false;
		camera.gameObject.GetComponent<CameraFollower>().enabled = false;
        // The l, r and b objects stay hidden until CrashDelay turns them back on.
        l.SetActive(false);
        r.SetActive(false);
        b.SetActive(false);
        if(crashcount >= 3 && !garagepane.activeInHierarchy && currentLevel != 1)
        {
            
            crashcount = 0;
            backtogarage.ingame = true;
            backtogarage.gameObject.SetActive(true);
        }
        else
        {
            StartCoroutine(CrashDelay());
        }

	}

	private IEnumerator CrashDelay()
	{
		// WaitForSeconds uses scaled time, so a pause stretches this delay.
		yield return new WaitForSeconds(2);
		camera.gameObject.GetComponent<CameraFollower>().enabled = true;
		vehicle.transform.GetChild(4).gameObject.GetComponent<VehicleCrashChecker>().crashed = false;
		// ResetVehicleForce puts the vehicle at the track start, and RespawnObject then moves it
		// to the checkpoint, so this order matters.
		ResetVehicleForce();
		RespawnObject();
		vehicleCrashed = false;
        l.SetActive(true);
        r.SetActive(true); 
        b.SetActive(true);

	}

	public void PauseLevel()
	{
		inGameUI.SetActive(false);
		pausepanel.SetActive(true);
		iTween.MoveTo(pausepanel, iTween.Hash("y",zeroPos.transform.position.y,"time",1f,"easetype",iTween.EaseType.linear,"ignoretimescale",true));
		// A timeScale of 0 stops physics and the deltaTime-driven easing in Update; the tweens
		// still play because they ignore timeScale.
		Time.timeScale = 0;
	}
	public void ResumeLevel()
	{
		inGameUI.SetActive(true);
		iTween.MoveTo(pausepanel, iTween.Hash("y",zeroPosStart.transform.position.y,"time",1f,"easetype",iTween.EaseType.linear,"ignoretimescale",true));
		Time.timeScale = 1;
	}

	public void VehicleFlip()
	{
		flipCount++;
		flipCounText.text = flipCount.ToString();
	}
	/// <summary>
	/// Deactivates the vehicle while it resets: scale 0.5, no rotation, bodies Kinematic and then
	/// Dynamic again with wheel spin cleared in between, position at startPosition. It then
	/// reactivates the vehicle and assigns the zeroed motor settings to both wheel joints.
	/// </summary>
	private void ResetVehicleForce()
	{
		vehicle.SetActive(false);
		vehicle.transform.localScale = new Vector3(0.5f,0.5f,0);
		vehicle.transform.eulerAngles = Vector3.zero;
		vehicle2DController.gameSceneManager = gameObject.GetComponent<GameSceneManager>();
		vehicle.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
		vehicle.GetComponent<Rigidbody2D>().Sleep();
		vehicle.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.None;

        vehicle.transform.GetChild(0).gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;
        vehicle.transform.GetChild(1).gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Kinematic;


		vehicle.transform.GetChild(0).gameObject.GetComponent<WheelColliderScript>().CalculateOverlapCircleRadius();
		vehicle.transform.GetChild(1).gameObject.GetComponent<WheelColliderScript>().CalculateOverlapCircleRadius();
		vehicle.transform.GetChild(4).gameObject.GetComponent<VehicleCrashChecker>().gm = gameObject.GetComponent<GameSceneManager>();
		vehicle.transform.GetChild(0).gameObject.GetComponent<Rigidbody2D>().angularVelocity = 0;
		vehicle.transform.GetChild(1).gameObject.GetComponent<Rigidbody2D>().angularVelocity = 0;

        vehicle.transform.GetChild(0).gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
        vehicle.transform.GetChild(1).gameObject.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;


        vehicle.GetComponent<Rigidbody2D>().bodyType = RigidbodyType2D.Dynamic;
		vehicle.transform.position = startPosition.position;
		vehicle.GetComponent<Vehicle2DController>().enabled = true;
		vehicle.SetActive(true);
		vehicle2DController.motorFront.motorSpeed = 0;
		vehicle2DController.motorBack.maxMotorTorque = 0;
		vehicle2DController.motorFront.motorSpeed = 0;
		vehicle2DController.motorBack.maxMotorTorque = 0;
		vehicle2DController.frontwheel.motor = vehicle2DController.motorFront;
		vehicle2DController.backwheel.motor = vehicle2DController.motorBack;
		vehicle2DController.mult = 1.0f;
		lastButtonIsRight = -1;
	}

	public void UseBoost()
	{
		// Setting right holds the movement toward -1 for the half second until EndBoost.
		vehicle2DController.gameObject.GetComponent<Rigidbody2D>().mass = 100;//avoid flipping
		sm.PlayTurbo();
		right = true;
		StartCoroutine(EndBoost());
		// AddRelativeForce applies the force in the vehicle's local space, using only the x
		// component of this manager's right axis.
		vehicle2DController.gameObject.GetComponent<Rigidbody2D>().AddRelativeForce( 350000 * new Vector3(transform.right.x,0 ,0));
		vehicle2DController.gameObject.transform.GetChild(8).GetChild(0).gameObject.SetActive(true);
		vehicle2DController.gameObject.transform.GetChild(8).GetChild(0).GetComponent<ParticleSystem>().Play();
		// Starts the 20-second cooldown that Update runs, with the fill starting empty.
		boostButton.interactable = false;
		useBoost = true;
		boostButton.image.fillAmount = 0;
	}

	private IEnumerator EndBoost()
	{
		yield return new WaitForSeconds(0.5f);
		right = false;
		// Ends the boost: clears the right flag and sets the mass to 200.
		vehicle2DController.gameObject.GetComponent<Rigidbody2D>().mass = 200;
	}

	/// <summary>
	/// UpdateMusic, UpdateSFX and UpdateMotor pass button presses on to the music and sound
	/// managers.
	/// </summary>
	public void UpdateMusic()
	{
		mm.MusicOnOffButton();
	}

	public void UpdateSFX()
	{
		sm.SoundOnOffButton();
	}

	public void UpdateMotor()
	{
		sm.PlayMotor();
	}
}
