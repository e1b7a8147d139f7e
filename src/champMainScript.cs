/*
 * Drives the championship menu with touch-tested GUITexture buttons sized from the screen in
 * Start. New championship sets isDialogBox, which blocks continue and back and makes Update show
 * the yes, no and splash textures. Yes resets score, race progress and division before loading the
 * division selection scene, and no just clears the flag.
 */
using UnityEngine;

public class champMainScript : MonoBehaviour {
    
    public GUITexture newChampionship;
    public GUITexture continueChamp;
    public GUITexture buttonPrev;
    public GUITexture mainTexture;
    public GUITexture buttonNo;
    public GUITexture buttonYes;
    public GUITexture newChampSplash;

	public bool isDialogBox;

	// Use this for initialization
	void Start () {

        mainTexture.transform.position = new Vector3(mainTexture.transform.position.x, mainTexture.transform.position.y, -8f);
        // Centres a full-screen background on the texture's position; at 1920x1080 the inset is
        // (-960, -540, 1920, 1080).
        mainTexture.pixelInset = new Rect(-Screen.width / 2, -Screen.height / 2, Screen.width, Screen.height);

        // Each button is a third of the screen wide with its left edge width/2.8 left of centre,
        // so at 1920 wide it spans about -686 to -46.
        newChampionship.pixelInset = new Rect(-Screen.width / 2.8f, 0, Screen.width / 3, Screen.height / 8);
        continueChamp.pixelInset = new Rect(-Screen.width / 2.8f, -Screen.height / 6, Screen.width / 3, Screen.height / 8);
        buttonPrev.pixelInset = new Rect(-Screen.width / 2.1f, -Screen.height / 2.1f, Screen.width / 5, Screen.height / 10);

        newChampSplash.transform.position = new Vector3(mainTexture.transform.position.x, mainTexture.transform.position.y, 2);
        // The dialog parts start with an empty inset so they stay hidden until the flag is set.
        newChampSplash.pixelInset = new Rect(0, 0, 0, 0);


        buttonYes.transform.position = new Vector3(mainTexture.transform.position.x, mainTexture.transform.position.y, 3);
        buttonYes.pixelInset = new Rect(0, 0, 0, 0);

        buttonNo.transform.position = new Vector3(mainTexture.transform.position.x, mainTexture.transform.position.y, 3);
        buttonNo.pixelInset = new Rect(0, 0, 0, 0);

    }
	
	// Update is called once per frame
	void Update () {

        // go through the list of touches
        for (var i = 0; i < Input.touchCount; ++i)
        {
            var touch = Input.touches[i];
            // check whether new touch event occured
            if (touch.phase == TouchPhase.Began)
            {
                // check if the touch hits one the buttons
                if( newChampionship.HitTest(touch.position) )
                {
					// The continue and back checks below already see this flag within the same
					// touch, so a tap here never also leaves the scene.
					isDialogBox = true;
                }
				if( touch.phase == TouchPhase.Began && continueChamp.HitTest(touch.position) && !isDialogBox )
				{
					Application.LoadLevel("garage");
				}
				if( touch.phase == TouchPhase.Began && buttonPrev.HitTest(touch.position) && !isDialogBox )
				{
					Application.LoadLevel("mainMenu");
				}

				// buttons for the dialog box
                if (touch.phase == TouchPhase.Began && buttonYes.HitTest(touch.position))
                {
					isDialogBox = false;
					
					PlayerPrefs.SetInt("playerScore", 0 );
					PlayerPrefs.SetInt("playerRaceProgress", 0 );
					PlayerPrefs.SetString("division", "c" );
                   	
					Application.LoadLevel("selectDivision");
				
				}
				if(touch.phase == TouchPhase.Began && buttonNo.HitTest(touch.position) )
				{
					isDialogBox = false;
				}

            }
        }

		// Runs every frame after the touches, so the dialog appears or vanishes on the frame its
		// flag changes.
		if (isDialogBox) 
		{
			// At 1920x1080 yes is a 240x135 box at (-480, -270), and no mirrors it at (240, -270).
			buttonYes.pixelInset = new Rect(-Screen.width/4, -Screen.height/4, Screen.width / 8, Screen.height / 8);
            buttonNo.pixelInset = new Rect(Screen.width / 4 - Screen.width / 8, -Screen.height / 4, Screen.width / 8, Screen.height / 8);
            newChampSplash.pixelInset = new Rect(-Screen.width/3, -Screen.height/3, Screen.width/1.5f, Screen.height/1.5f);
		} 
		else 
		{
            buttonYes.pixelInset = new Rect(0, 0, 0, 0);
            buttonNo.pixelInset = new Rect(0, 0, 0, 0);
            newChampSplash.pixelInset = new Rect(0, 0, 0, 0);
		}


	}
}
