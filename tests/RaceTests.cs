// The race scene, played through the host as a user plays it on an 800x480 screen.
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every Race starts a fresh Host and saves its prefs before the scene loads, so the race scripts
/// read them while setting up.
/// </summary>
public class RaceTests
{
	/// <summary>A new run: the prefs set, then the race scene loaded.</summary>
	static Host Race(params string[] prefs)
	{
		var host = new Host();
		foreach (string pref in prefs) host.Run("pref " + pref);
		host.Run("load landscape");
		return host;
	}

	static mainSceneScript Main { get { return Engine.All<mainSceneScript>(false)[0]; } }
	static CarControl Car { get { return Main.currentVhicle.GetComponent<CarControl>(); } }
	static bool Drawn(string text) { return GUI.drawn.Any(d => d.text == text); }

	[Fact]
	public void SetUpFollowsThePrefs()
	{
		Race("locationIndex 3", "landscapecheckpoint 5", "isButtons 0", "cameraFar 500.5");
		// Scenes.Track gives track n a time of 30 + n seconds, so locationIndex 3 yields 33.
		Assert.Equal(33, Main.timeToWin);
		Assert.Equal("33", Main.timeToWinText.text);
		Assert.Equal(0, PlayerPrefs.GetInt("landscapecheckpoint"));
		Assert.Equal(0, PlayerPrefs.all["carIndex"]);
		Assert.Equal("carJeep1Prefab(Clone)", Main.currentVhicle.name);
		// The car stands at resp0, the track's start point at 10,1,0.
		Assert.Equal(new Vector3(10, 1, 0), Main.currentVhicle.transform.position);
		Assert.Same(Main.currentVhicle.transform, Main.camera.GetComponent<CarCameras>().target);
		Assert.Equal(500.5f, Main.camera.camera.farClipPlane);
		Skidmarks skidmarks = Main.currentVhicle.GetComponent<CarDynamics>().skidmarks;
		// The car gets a Skidmarks object of its own, not the scene's.
		Assert.True(skidmarks && skidmarks != Main.skidmarks);
		Assert.Equal(new Rect(321, -9, 53, 53), Main.buttonHandbrake.pixelInset);
		Assert.Same(Main.buttonUp, Main.currentVhicle.GetComponent<MobileCarController>().throttleButton.texture);
		Assert.False(Main.buttonLeft.gameObject.activeSelf);
		Assert.False(Main.currentVhicle.GetComponent<MobileCarController>().isButtons);

		// carIndex 2 gives the third prefab, carJeep3Prefab, and freeride places the car at
		// respFreeride, -50,0,0.
		Race("isFreeRide 1", "carIndex 2", "landscapecheckpoint 2");
		Assert.Equal(0, PlayerPrefs.GetInt("landscapecheckpoint"));
		Assert.Equal("carJeep3Prefab(Clone)", Main.currentVhicle.name);
		Assert.Equal(new Vector3(-50, 0, 0), Main.currentVhicle.transform.position);
		Assert.False(Main.timeToWinText.gameObject.activeSelf);
		Assert.Equal(200, Main.camera.camera.farClipPlane);
		Assert.True(Main.buttonLeft.gameObject.activeSelf);
	}

	[Fact]
	public void WeatherAndTimeOfDay()
	{
		// Engine.Load clears the skybox and fog, so the values checked below come from the race
		// scripts.
		Race().Run("wait 0.02");
		Assert.Same(Main.day, RenderSettings.skybox);
		Assert.False(Car.headLights.activeSelf);
		Race("isRain 2").Run("wait 0.02");
		Assert.Same(Main.rain, RenderSettings.skybox);
		Assert.Equal(0.03f, RenderSettings.fogDensity);
		Assert.Equal(0.03f, Main.mainLight.intensity);
		Race("isRain 2", "isDay 2").Run("wait 0.02");
		Assert.Same(Main.night, RenderSettings.skybox);
		Assert.Equal(Color.black, RenderSettings.fogColor);
		Assert.Equal(new Color(0.1f, 0.1f, 0.1f, 1), RenderSettings.ambientLight);
		Assert.False(Main.mainLight.gameObject.activeSelf);
		Assert.True(Car.headLights.activeSelf);
	}

	[Fact]
	public void CountdownStartsTheGame()
	{
		Host host = Race();
		// 1.5 s is 75 frames; the countdown then shows 3, 2, 1 and GO!!! a second apart, and the
		// game starts only with GO!!!.
		host.Run("wait 1.5");
		Assert.True(Drawn("3"));
		host.Run("wait 1");
		Assert.True(Drawn("2"));
		host.Run("wait 1");
		Assert.True(Drawn("1"));
		Assert.False(Main.currentVhicle.GetComponent<MobileCarController>().isGameStart);
		host.Run("wait 1");
		Assert.True(Drawn("GO!!!"));
		Assert.True(Main.currentVhicle.GetComponent<MobileCarController>().isGameStart);
	}

	[Fact]
	public void FinishInTimeWinsAndTooLateLoses()
	{
		Host host = Race("locationIndex 2");
		host.Run("wait 5");
		host.Run("enter start");
		host.Run("wait 5");
		// Track 2 allows 32 s, and five seconds after the start trigger about 27 remain, so the
		// clock runs from the start, not the load; the enter command steps a frame too, hence the
		// range.
		Assert.InRange(float.Parse(Main.timeToWinText.text), 26.9f, 27.1f);
		host.Run("enter finish");
		// Winning track 2 saves track3 and hides the driving buttons.
		Assert.Equal(1, PlayerPrefs.GetInt("track3"));
		Assert.False(Main.buttonUp.gameObject.activeSelf);
		host.Run("tap 400 240");
		Assert.Equal("choseTrack", Application.loadedLevelName);

		host = Race();
		host.Run("enter start");
		host.Run("enter checkpoint1");
		// Track 0 allows 30 s, so 31 s after the start the finish counts as a loss and saves no
		// track.
		host.Run("wait 31");
		host.Run("enter finish");
		Assert.True(Main.isLoose);
		Assert.True(Drawn("try again!"));
		Assert.False(PlayerPrefs.HasKey("track1"));
		host.Run("tap 300 292");
		Assert.Contains("show", AdmobAd.Instance().asked);
		// The restart builds the scene afresh from the prefabs, which the last run left untouched.
		Assert.False(Main.isLoose);
		// Find skips inactive objects, so checkpoint2 is hidden again, as in the prefab.
		Assert.Null(GameObject.Find("checkpoint2"));
		Assert.Equal(0, PlayerPrefs.GetInt("landscapecheckpoint"));
	}

	[Fact]
	public void LoseTriggerRespawnsAtTheLastCheckpoint()
	{
		Host host = Race();
		host.Run("drive 5 0");
		Car.transform.position = new Vector3(150, -20, 0);
		// Before any checkpoint, falling into the lose trigger puts the car back at resp0.
		host.Run("enter loseTrigger");
		Assert.Equal(new Vector3(10, 1, 0), Car.transform.position);
		host.Run("enter checkpoint1");
		GameObject next = GameObject.Find("checkpoint2");
		// Passing checkpoint1 shows checkpoint2 and makes it the car's target.
		Assert.Same(next, Car.target);
		Assert.Equal(1, PlayerPrefs.GetInt("landscapecheckpoint"));
		host.Run("drive 5 0");
		host.Run("enter loseTrigger");
		// Now the respawn uses resp1 at 100,1,0, and the car's velocity is zeroed.
		Assert.Equal(new Vector3(100, 1, 0), Car.transform.position);
		Assert.Equal(Vector3.zero, Car.rigidbody.velocity);
	}

	[Fact]
	public void PickupOpensAHiddenCar()
	{
		Host host = Race();
		// The jeep3 trigger carries the tag jeep3open; entering it saves car3open and removes the
		// pickup.
		host.Run("enter jeep3");
		Assert.Equal(1, PlayerPrefs.GetInt("car3open"));
		Assert.Null(GameObject.Find("jeep3"));
		Assert.True(Drawn("carFound"));
		host.Run("tap 400 240");
		host.Run("wait 0.02");
		Assert.False(Drawn("carFound"));
	}

	[Fact]
	public void HitsAboveTheFloorCostHitPoints()
	{
		Host host = Race();
		// A contact 1 below the car and a hit at speed 2 cost nothing; a hit at 10 with the
		// contact 0.5 up costs 30 points and leaves one sparks clone among the roots.
		host.Run("hit 10 -1");
		host.Run("hit 2 0");
		Assert.Equal(1000, Car.hitPoints);
		host.Run("hit 10 0.5");
		Assert.Equal(970, Car.hitPoints);
		Assert.Equal(1, Engine.roots.Count(r => r.name == "sparks(Clone)"));
		// A hit at 320 sets the car smoking; the next hit kills it, trading smoke for fire and
		// ending the game.
		host.Run("hit 320 0");
		Assert.True(Car.smoke.activeSelf);
		host.Run("hit 10 0");
		host.Run("wait 0.02");
		Assert.False(Car.isAlife);
		Assert.True(Car.fire.activeSelf);
		Assert.False(Car.smoke.activeSelf);
		Assert.True(Main.currentVhicle.GetComponent<MobileCarController>().isGameOver);
		Assert.True(Drawn("try again!"));
		host.Run("tap 500 292");
		Assert.Equal("garage", Application.loadedLevelName);
		Assert.Equal("show", AdmobAd.Instance().asked.Last());
	}

	[Fact]
	public void TransferCaseCycles()
	{
		Host host = Race();
		Drivetrain drive = Main.currentVhicle.GetComponent<Drivetrain>();
		// Each tap on the transfer button steps from RWD at 3.5 to AWD at 3.5 with wd4, then AWD
		// at 7 with wd4L, then back to RWD with wd2.
		host.Run("tap 66 225");
		Assert.Equal((Drivetrain.Transmissions.AWD, 3.5f, Main.wd4), (drive.transmission, drive.finalDriveRatio, Main.buttonTransferShift.normal.background));
		host.Run("tap 66 225");
		Assert.Equal((Drivetrain.Transmissions.AWD, 7f, Main.wd4L), (drive.transmission, drive.finalDriveRatio, Main.buttonTransferShift.normal.background));
		host.Run("tap 66 225");
		Assert.Equal((Drivetrain.Transmissions.RWD, 3.5f, Main.wd2), (drive.transmission, drive.finalDriveRatio, Main.buttonTransferShift.normal.background));
	}

	[Fact]
	public void PauseStopsTimeUntilResumed()
	{
		Host host = Race();
		host.Run("tap 750 85");
		// With timeScale 0 the engine adds nothing to Time.now and skips FixedUpdate, so a paused
		// second leaves Time.time unchanged.
		float paused = Time.time;
		host.Run("wait 1");
		Assert.Equal(paused, Time.time);
		Assert.True(Main.pausedMenu.gameObject.activeSelf);
		Assert.True(Drawn("pause"));
		host.Run("tap 750 85");
		host.Run("wait 1");
		Assert.Equal(1, Time.timeScale);
		Assert.False(Main.pausedMenu.gameObject.activeSelf);
		host.Run("tap 750 85");
		host.Run("tap 300 292");
		// Restart or exit from the pause menu brings timeScale back to 1.
		Assert.Equal(("landscape", 1f), (Application.loadedLevelName, Time.timeScale));
		host.Run("tap 750 85");
		host.Run("tap 500 292");
		Assert.Equal(("garage", 1f), (Application.loadedLevelName, Time.timeScale));
	}

	[Fact]
	public void SpeedTiltAndExhaustFollowTheCar()
	{
		Host host = Race();
		host.Run("drive 12.4 3000");
		// A speed of 12.4 shows as 12; at 3000 rpm each exhaust emitter gets the settings below.
		Assert.Equal("12", Main.speedText.text);
		foreach (ParticleEmitter exhaust in Car.exhaustSmoke)
			Assert.Equal((10f, 300f, 6f, -6f), (exhaust.minEmission, exhaust.maxEmission, exhaust.maxEnergy, exhaust.localVelocity.z));
		host.Run("tilt 0.3 -0.2");
		Assert.Equal(new Vector2(0.3f, -0.2f), Main.Acc);
	}
}
