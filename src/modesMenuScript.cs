/*
 * Mode selection menu drawn on a 480 by 320 virtual canvas. Free ride and police buttons save
 * raceIndex 0 or 1 and load the garage scene, and the back button returns to the main menu.
 * Campaign only opens a coming-soon panel that closes when clicked. Start stretches the background
 * texture over the whole screen.
 */
using UnityEngine;

public class modesMenuScript : MonoBehaviour
{
	public GUIStyle buttonBack;
	public GUIStyle buttonFreeRide;
	public GUIStyle buttonPoliceMadness;
	public GUIStyle buttonCampaign;
	public GUIStyle buttonIsComingSoon;

	public GUITexture mainTexture;

	public bool isComingSoon;

	void Start()
	{
		Vector3 position = mainTexture.transform.position;
		position.z = -8.0F;
		mainTexture.transform.position = position;

		// The inset is centred on the texture's transform, so it covers the full screen.
		mainTexture.pixelInset = new Rect(-Screen.width / 2, -Screen.height / 2, Screen.width, Screen.height);
	}

	void Update()
	{
	}
	private void OnGUI()
	{
		AutoResize(480, 320);

		if (GUI.Button(new Rect(0, 240, 70, 80), string.Empty, buttonBack))
		{
			Application.LoadLevel("mainMenu");
		}

		if (GUI.Button(new Rect(370, 50, 90, 100), string.Empty, buttonFreeRide))
		{
			PlayerPrefs.SetInt("raceIndex", 0);
			Application.LoadLevel("garage");
		}
		if (GUI.Button(new Rect(370, 130, 90, 100), string.Empty, buttonPoliceMadness))
		{
			PlayerPrefs.SetInt("raceIndex", 1);
			Application.LoadLevel("garage");
		}
		if (GUI.Button(new Rect(370, 210, 90, 100), string.Empty, buttonCampaign))
		{
			// No scene loads here; the flag keeps the panel drawn on later GUI passes until it is
			// clicked.
			isComingSoon = true;
		}

		if (isComingSoon && GUI.Button(new Rect(120, 80, 240, 160), string.Empty, buttonIsComingSoon))
		{
			isComingSoon = false;
		}
	}

	private void AutoResize(float screenWidth, float screenHeight)
	{
		Vector3 ratios = new Vector3(Screen.width / screenWidth, Screen.height / screenHeight, 1);
		GUI.matrix = Matrix4x4.TRS(Vector3.zero, Quaternion.identity, ratios);
	}
}
