/*
 * Sets up and runs one driving session. Awake reads saved preferences to spawn either a track
 * prefab with its start object or a free-ride spawn point, puts the chosen car there, wires the
 * camera, skidmarks and touch buttons into the car's components, and sizes GUI elements from the
 * screen resolution. Start picks a skybox and lighting from saved weather flags. Each frame,
 * Update refreshes tilt input, the pause overlay, the speed readout and the countdown timer, while
 * OnGUI draws the countdown, the transfer-case and pause buttons, and the win, lose and pause
 * panels on a 480 by 320 virtual canvas. Race state lives largely in the spawned car's CarControl
 * and MobileCarController, which this script reads and writes every frame.
 */
using UnityEngine;

public class mainSceneScript : MonoBehaviour
{
	/// <summary>
	/// Seconds allowed for the track; it is copied from the track's startScript in Awake and stays
	/// unset in free ride.
	/// </summary>
	public float timeToWin;
	public string nextTrack;

	public Material rain;
	public Material day;
	public Material night;
	public Light mainLight;

	public GameObject currentVhicle;
	public int currentVehicleIndex;
	public GameObject[] playerResps;
	public GameObject[] botCars;
	public Skidmarks skidmarks;
	public GameObject start;
	public GameObject finish;

	public Vector2 Acc;

	public GUITexture buttonHandbrake;
	public GUITexture buttonUp;
	public GUITexture buttonDown;
	public GUITexture buttonLeft;
	public GUITexture buttonRight;
	public GUITexture timerTexture;
	public GUITexture pausedMenu;
	public GUITexture youLoose;

	public GUIStyle buttons;
	public GUIStyle winLosePause;
	public GUIStyle buttonPause;
	public GUIStyle pauseExitButton;
	public GUIStyle pausePlayButton;
	public GUIStyle looseMenu;
	public GUIStyle looseRestart;
	public GUIStyle youWin;
	public GUIStyle carFound;
	public GUIStyle countDown;

	public GUIStyle buttonTransferShift;
	public Texture2D wd2;
	public Texture2D wd4;
	public Texture2D wd4L;
	/// <summary>
	/// Cycles 0, 1, 2 for rear drive, four-wheel drive and four-wheel low; pressing the button
	/// shows wd4, then wd4L, then wd2 as it advances.
	/// </summary>
	private int transferShiftPosition;

	public GUIText speedText;
	public GUIText timeText;
	public GUIText timeToWinText;

	public bool isPaused;
	public bool isMap;
	public bool isPressed;
	public bool isLow;
	public bool isLock;
	/// <summary>
	/// Zero means the timer has not started; it takes Time.time on the first frame that CarControl
	/// reports the start was crossed.
	/// </summary>
	public float startTime;
	/// <summary>
	/// Remaining seconds rounded to hundredths; it goes negative once the allowance runs out, and
	/// its sign at the finish decides win or lose.
	/// </summary>
	public float gameTime;
	public bool isLoose;
	public bool isWin;
	private bool isHuman;
	public bool isGameOver;
	/// <summary>
	/// Once false, enableControls hides the driving buttons every frame; nothing here sets it back
	/// to true.
	/// </summary>
	public bool isEnableControls = true;

	public GameObject camera;
	private GameObject HUDCamera;

	public GameObject compas;

	public int respIndex;

	private void Awake()
	{
        // Preloads an interstitial so the restart, garage and next-level buttons can show one;
        // Start requests it again.
        AdmobAd.Instance().LoadInterstitialAd(true);
        //Instantiate current level
		if (!PlayerPrefs.HasKey("carIndex"))
		{
			// Ensures a car index exists so the prefab name built below resolves to the first car.
			PlayerPrefs.SetInt("carIndex", 0);
		}	
		// A value of 0, which is also what a missing key returns, loads a track prefab named after
		// locationIndex; for example, index 3 loads Tracks/3.
		if (PlayerPrefs.GetInt("isFreeRide") == 0)
		{
			int trackNum = PlayerPrefs.GetInt("locationIndex");
			Instantiate(Resources.Load("Tracks/" + trackNum.ToString(), typeof(GameObject)));
			// GameObject.Find can only see the track's objects after the Instantiate above, so
			// this order is required.
			start = GameObject.Find("start");
			timeToWin = start.GetComponent<startScript>().timeToWin;
			// The per-scene checkpoint counter is reset in both branches.
			PlayerPrefs.SetInt(Application.loadedLevelName + "checkpoint", 0);
			playerResps[0] = GameObject.Find("resp0");
		} else
		{
			// Free ride has no time limit, so the countdown text and its icon are hidden.
			playerResps[0] = GameObject.Find("respFreeride");
			PlayerPrefs.SetInt(Application.loadedLevelName + "checkpoint", 0);
			timeToWinText.gameObject.SetActive(false);
			timerTexture.gameObject.SetActive(false);
		}

		//Instantiate players car
		currentVehicleIndex = PlayerPrefs.GetInt("carIndex");


		// Car prefab names are one-based: carIndex 0 loads Cars/carJeep1Prefab.
		currentVhicle = Instantiate(Resources.Load("Cars/carJeep" + (currentVehicleIndex + 1).ToString() + "Prefab", typeof(GameObject)),
			playerResps[0].transform.position,
			playerResps[0].transform.rotation) as GameObject;
		currentVhicle.GetComponent<CarControl>().compas = compas;

		//Switch player camera on
		currentVhicle.GetComponent<CarDynamics>().SetController("Axis");
		currentVhicle.GetComponent<CarDynamics>().SetController("Mobile");
		currentVhicle.GetComponent<MobileCarController>().steerAssistance = false;
		camera.transform.position = currentVhicle.transform.position;
		// The camera follows the spawned car through the CarCameras target.
		camera.GetComponent<CarCameras>().target = currentVhicle.transform;
		camera.transform.position = currentVhicle.transform.position;

		// The far clip plane comes from the saved preference, or defaults to 200 units.
		if (PlayerPrefs.HasKey("cameraFar"))
		{
			camera.camera.farClipPlane = PlayerPrefs.GetFloat("cameraFar");
		} else
		{
			camera.camera.farClipPlane = 200;
		}

		//Spawn car skidmarks
		if (currentVhicle.transform.GetComponent<CarDynamics>().skidmarks == null && skidmarks)
		{
			// A skidmarks instance is spawned only if the car prefab has none and one is assigned
			// on this script.
			Skidmarks skidmarksObj = Instantiate(skidmarks, Vector3.zero, Quaternion.identity) as Skidmarks;
			currentVhicle.transform.GetComponent<CarDynamics>().skidmarks = skidmarksObj;
		}
		compas.SetActive(false);




		//GUI settings
		Vector3 position = youLoose.transform.position;
		position.z = 10.0F;
		youLoose.transform.position = position;

		// Sizes use integer division before becoming floats. With a width of 800, the handbrake is
		// 53 px square at x = (400 - 53) - 26 = 321, relative to the texture's transform.
		buttonHandbrake.pixelInset = new Rect((Screen.width / 2 - Screen.width / 15) - Screen.width / 15 / 2, -Screen.height / 50, Screen.width / 15, Screen.width / 15);
		buttonUp.pixelInset = new Rect((Screen.width / 2 - Screen.width / 7) - Screen.width / 15 / 2, -Screen.height / 2 + Screen.width / 20, Screen.width / 5, Screen.width / 5);
		buttonDown.pixelInset = new Rect((Screen.width / 2 - Screen.width / 7 * 2) - Screen.width / 15 / 2, -Screen.height / 2 + Screen.width / 20, Screen.width / 7, Screen.width / 7);
		youLoose.pixelInset = new Rect(-Screen.width / 2, -Screen.height / 2, Screen.width, Screen.height);
		// This rect uses float divisors, so unlike the button rects its values are not truncated.
		timerTexture.pixelInset = new Rect(-Screen.width / 2.05f, Screen.height / 3.38f, Screen.height / 10, Screen.height / 12);

		// Hands the on-screen GUITextures to the car's controller as its throttle, brake and
		// handbrake buttons.
		currentVhicle.GetComponent<MobileCarController>().throttleButton.texture = buttonUp;
		currentVhicle.GetComponent<MobileCarController>().brakeButton.texture = buttonDown;
		currentVhicle.GetComponent<MobileCarController>().handbrakeButton.texture = buttonHandbrake;

		buttonLeft.pixelInset = new Rect(-Screen.width / 2 + Screen.width / 20, -Screen.height / 2 + Screen.width / 20, Screen.width / 7, Screen.width / 7);
		buttonRight.pixelInset = new Rect(-Screen.width / 2 + Screen.width / 20 + Screen.width / 7, -Screen.height / 2 + Screen.width / 20, Screen.width / 7, Screen.width / 7);
		currentVhicle.GetComponent<MobileCarController>().leftButton.texture = buttonLeft;
		currentVhicle.GetComponent<MobileCarController>().rightButton.texture = buttonRight;

		// A saved value of 0 hides the steering buttons and clears the controller's isButtons
		// flag; a missing key or a value of 1 leaves them shown.
		if (PlayerPrefs.HasKey("isButtons"))
		{
			if (PlayerPrefs.GetInt("isButtons") == 0)
			{
				buttonLeft.gameObject.SetActive(false);
				buttonRight.gameObject.SetActive(false);
				currentVhicle.GetComponent<MobileCarController>().isButtons = false;
			}
			if (PlayerPrefs.GetInt("isButtons") == 1)
			{
			}
		}

		//Menu settings
		pausedMenu.pixelInset = new Rect(-Screen.width / 4, -Screen.height / 4, Screen.width / 2, Screen.height / 2);
		pausedMenu.gameObject.SetActive(false);

		speedText.pixelOffset = new Vector2(-Screen.width / 8f, -Screen.height / 2.5f);
		// Font size follows screen height; a 720 px tall screen gives 72 px text.
		speedText.fontSize = Screen.height / 10;

		timeToWinText.pixelOffset = new Vector2(-Screen.width / 2.37f, Screen.height / 3.0f);
		timeToWinText.fontSize = Screen.height / 10;
		// Shows the full allowance until startFinish begins counting down.
		timeToWinText.text = timeToWin.ToString();
	}

	private void Start()
	{
        AdmobAd.Instance().LoadInterstitialAd(true);
		// isDay 2 selects night. Otherwise isRain 2 selects rain with thick fog and a dim light,
		// and any other value gives day.
		if (PlayerPrefs.GetInt("isDay") != 2)
		{
			if (PlayerPrefs.GetInt("isRain") != 2)
			{
				RenderSettings.skybox = day;
			}
			else
			{
				RenderSettings.skybox = rain;
				RenderSettings.fogDensity = 0.03F;
				mainLight.intensity = 0.03F;
			}
		}
		else
		{
			RenderSettings.skybox = night;
			RenderSettings.fogColor = Color.black;
			// Starting from white keeps alpha at 1 while the colour channels drop to 0.1.
			Color ambient = Color.white;
			ambient.r = 0.1F;
			ambient.g = 0.1F;
			ambient.b = 0.1F;
			RenderSettings.ambientLight = ambient;
			mainLight.gameObject.SetActive(false);
		}
	}

	private void Update()
	{
		// startFinish runs before enableControls, so the buttons hide on the same frame the finish
		// is detected.
		GetInput();
		PauseMenu();
		getSpeed();
		getCarAlife();
		startFinish();
        enableControls();
	}

    private void enableControls()
    {
        if (!isEnableControls)
        {
            buttonUp.gameObject.SetActive(false);
            buttonDown.gameObject.SetActive(false);
            buttonLeft.gameObject.SetActive(false);
            buttonRight.gameObject.SetActive(false);
        }
    }

	/// <summary>
	/// Runs the countdown while the car is between start and finish, and judges the result once
	/// CarControl reports the finish.
	/// </summary>
	private void startFinish()
	{
		if (currentVhicle.GetComponent<CarControl>().isStart &&
		   !currentVhicle.GetComponent<CarControl>().isFinish)
		{
			if (startTime == 0)
			{
				startTime = Time.time;
			}
			// With timeToWin 60 and 12.341 s since the start: 47.659 × 100 = 4765.9, which rounds
			// to 4766, giving 47.66.
			gameTime = Mathf.Round((timeToWin - (Time.time - startTime)) * 100f) / 100f;
			timeToWinText.text = gameTime.ToString();
		}

		// This branch runs on every frame after the finish, so the flags and the unlock are
		// reapplied each frame.
		if (currentVhicle.GetComponent<CarControl>().isFinish)
		{
			if (gameTime >= 0)
			{
				isWin = true;
				isGameOver = true;
				isEnableControls = false;
				currentVhicle.GetComponent<MobileCarController>().isGameOver = true;
				// Unlocks the next track by saving track(locationIndex+1) = 1; finishing location
				// 2 writes track3.
				PlayerPrefs.SetInt("track" + (PlayerPrefs.GetInt("locationIndex") + 1).ToString(), 1);
			}
			else
			{
				isLoose = true;
				isGameOver = true;
				currentVhicle.GetComponent<MobileCarController>().isGameOver = true;
				isEnableControls = false;
			}
		}
	}
	/// <summary>
	/// Menu and GUI
	/// </summary>
	private void AutoResize(float screenWidth, float screenHeight)
	{
		// Scales design coordinates to the real screen; a 960×640 screen gives a ratio of 2 on
		// both axes.
		Vector3 ratios = new Vector3(Screen.width / screenWidth, Screen.height / screenHeight, 1);
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, ratios);
	}

	private void OnGUI()
	{
		AutoResize(480, 320);

		// Each digit shows for one second starting at 1 s after the load. Because the bounds are
		// strict, a frame landing exactly on a whole second shows nothing.
		if (Time.timeSinceLevelLoad > 1 && Time.timeSinceLevelLoad < 2)
		{
			GUI.Label(new Rect(240, 130, 40, 60), "3",countDown);
		}
		else if (Time.timeSinceLevelLoad > 2 && Time.timeSinceLevelLoad < 3)
		{
			GUI.Label(new Rect(240, 130, 40, 60), "2",countDown);
		}
		else if (Time.timeSinceLevelLoad > 3 && Time.timeSinceLevelLoad < 4)
		{
			GUI.Label(new Rect(240, 130, 40, 60), "1", countDown);
		}
		else if (Time.timeSinceLevelLoad > 4 && Time.timeSinceLevelLoad < 5)
		{
			GUI.Label(new Rect(240, 130, 40, 60), "GO!!!", countDown);
			// Set on every GUI pass during the GO window, not only once.
			currentVhicle.GetComponent<MobileCarController>().isGameStart = true;
		}

		// The transfer-case button is hidden after game over.
		if (!isGameOver && GUI.Button(new Rect(20, 120, 40, 60), string.Empty, buttonTransferShift))
		{
			if (transferShiftPosition == 0)
			{
				buttonTransferShift.normal.background = wd4;
				transferShiftPosition = 1;
				currentVhicle.GetComponent<Drivetrain>().transmission = Drivetrain.Transmissions.AWD;
				currentVhicle.GetComponent<Drivetrain>().SetTransmission();
			}
			else if (transferShiftPosition == 1)
			{
				buttonTransferShift.normal.background = wd4L;
				transferShiftPosition = 2;
				// Low range doubles the final drive ratio while keeping AWD; returning to position
				// 0 halves it, so the ratio is restored after a full cycle.
				currentVhicle.GetComponent<Drivetrain>().finalDriveRatio = currentVhicle.GetComponent<Drivetrain>().finalDriveRatio * 2;
				currentVhicle.GetComponent<Drivetrain>().SetTransmission();
			}
			else if (transferShiftPosition == 2)
			{
				buttonTransferShift.normal.background = wd2;
				transferShiftPosition = 0;
				currentVhicle.GetComponent<Drivetrain>().transmission = Drivetrain.Transmissions.RWD;
				currentVhicle.GetComponent<Drivetrain>().finalDriveRatio = currentVhicle.GetComponent<Drivetrain>().finalDriveRatio / 2;
				currentVhicle.GetComponent<Drivetrain>().SetTransmission();
			}
		}

		if (!isGameOver && GUI.Button(new Rect(430, 37, 40, 40), string.Empty, buttonPause))
		{
			// Toggling off resumes time here; while isPaused is true, the block below forces
			// timeScale to 0 on every GUI pass.
			isPaused = !isPaused;
			if (Time.timeScale == 0)
			{
				Time.timeScale = 1;
			}
		}

		if (isPaused)
		{
			Time.timeScale = 0;
			GUI.Box(new Rect(120, 80, 240, 160), string.Empty, winLosePause);
			GUI.Label(new Rect(120, 40, 240, 160),"pause", winLosePause);
			// timeScale is global and survives scene loads, so it is reset to 1 before reloading
			// the "landscape" scene or opening the garage.
			if (GUI.Button(new Rect(140, 180, 80, 30), "restart", buttons)) { Time.timeScale = 1; isPaused = false; AdmobAd.Instance().ShowInterstitialAd(); Application.LoadLevel("landscape"); }
			if (GUI.Button(new Rect(260, 180, 80, 30), "garage", buttons)) { Time.timeScale = 1; isPaused = false; AdmobAd.Instance().ShowInterstitialAd(); Application.LoadLevel("garage"); }

		}

		// The win panel is itself the button; clicking anywhere on it goes to track selection.
		if (isWin && GUI.Button(new Rect(120, 80, 240, 160), "you win!                     next level is unlocked", winLosePause)) { AdmobAd.Instance().ShowInterstitialAd(); Application.LoadLevel("choseTrack"); }
		// The car-found panel stays until clicked, which clears the flag on CarControl.
		if (currentVhicle.GetComponent<CarControl>().isCarFound && GUI.Button(new Rect(120, 80, 240, 160), string.Empty, carFound)) { currentVhicle.GetComponent<CarControl>().isCarFound = false; }

		// The lose panel shows if the car is no longer alive, or if the timer was negative at the
		// finish.
		if (!currentVhicle.GetComponent<CarControl>().isAlife || isLoose)
		{
			GUI.Box(new Rect(120, 80, 240, 160), string.Empty, winLosePause);
			GUI.Label(new Rect(120, 40, 240, 160), "try again!", winLosePause);
			if (GUI.Button(new Rect(140, 180, 80, 30), "restart", buttons))
			{
				AdmobAd.Instance().ShowInterstitialAd();
				Application.LoadLevel("landscape");
			}
			if (GUI.Button(new Rect(260, 180, 80, 30), "garage", buttons))
			{
				AdmobAd.Instance().ShowInterstitialAd();
				Application.LoadLevel("garage");
			}
		}
	}

	public void getCarAlife()
	{
		// Only the controller's flag is set here; this script's isGameOver is left unchanged.
		if (!currentVhicle.GetComponent<CarControl>().isAlife)
		{
			currentVhicle.GetComponent<MobileCarController>().isGameOver = true;
		}
	}
	public void getSpeed()
	{
		// Shows the rigidbody speed rounded to whole units per second; 13.6 displays as 14.
		speedText.text = Mathf.Round(currentVhicle.GetComponent<Rigidbody>().velocity.magnitude).ToString();
	}

	public void PauseMenu()
	{
		// The paused-menu texture mirrors isPaused every frame.
		pausedMenu.gameObject.SetActive(isPaused);
	}

	public void GetInput()
	{
		// Keeps only the x and y axes of device acceleration.
		Acc = new Vector2(Input.acceleration.x, Input.acceleration.y);
	}
}
