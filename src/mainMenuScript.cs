/*
 * Draws the main menu with immediate-mode GUI laid out on a 480x320 grid that AutoResize stretches
 * to the real screen. Career and Freeride store the isFreeRide flag and load the garage, and
 * Options loads its own scene. The loading effect, hidden in Start, is switched on before each
 * scene load, and the exit button shows an interstitial before quitting.
 */
using UnityEngine;

public class mainMenuScript : MonoBehaviour {
    
    public GUITexture mainTexture;

    public GUIStyle buttons;
    public GUIStyle exitButton;

    public Vector2 touchCoord;
    public bool isTouched;
    public string lockedCars;

    public GameObject loadingEffect;

    /// <summary>
    /// Set when Freeride is pressed without the track19 key; it keeps the notice button drawn
    /// across OnGUI calls until that button is tapped.
    /// </summary>
    private bool isFreerideOpen;

	// Use this for initialization
	void Start () 
    {
        mainTexture.transform.position = new Vector3(mainTexture.transform.position.x, mainTexture.transform.position.y, -8f);
        mainTexture.pixelInset = new Rect(-Screen.width / 2, -Screen.height / 2, Screen.width, Screen.height);

        loadingEffect.SetActive(false);

    }
    
    void OnGUI()
    {
		// Must run before any button so every Rect below is read in 480x320 units.
		AutoResize(480, 320);

        if(GUI.Button(new Rect(310, 145, 160, 40), "Career", buttons))
        {
            PlayerPrefs.SetInt("isFreeRide", 0);
            loadingEffect.SetActive(true);
            Application.LoadLevel("garage");

        }
        if(GUI.Button(new Rect(310, 205, 160, 40), "Freeride", buttons))
        {
            if (GUI.Button(new Rect(120, 80, 240, 160), "Open all tracks to unlock this mode", buttons))
            { 
                
            }

            // Freeride only unlocks once the track19 key exists, whatever its value.
            if (PlayerPrefs.HasKey("track19"))
            {
                PlayerPrefs.SetInt("isFreeRide", 1);
                loadingEffect.SetActive(true);
                Application.LoadLevel("garage");
            }
            else
            {
                isFreerideOpen = true;
            }

            
        }

        if(isFreerideOpen)
        {
            if (GUI.Button(new Rect(100, 80, 200, 160), "Open all tracks to unlock this mode", buttons))
            { 
                isFreerideOpen = false;
            }
        }

        if(GUI.Button(new Rect(310, 265, 160, 40), "Options", buttons))
        {
            loadingEffect.SetActive(true);
            Application.LoadLevel("options");
        }

        if (GUI.Button(new Rect(440, 10, 40, 40), string.Empty, exitButton))
        {
            AdmobAd.Instance().ShowInterstitialAd();
            Application.Quit();
        }

        
    }

	private void AutoResize(float screenWidth, float screenHeight)
	{
		// At 960x640 the ratios are (2, 2), so the Career button at (310, 145, 160, 40) is drawn
		// at (620, 290, 320, 80).
		Vector3 ratios = new Vector3( Screen.width / screenWidth, Screen.height / screenHeight, 1.0f );
		GUI.matrix = Matrix4x4.TRS (Vector3.zero, Quaternion.identity, ratios);
	}

	
	// Update is called once per frame
	void Update () 
    {
        
      
	}
}
