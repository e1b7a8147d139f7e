using UnityEngine;

public class interstitialAdScript : MonoBehaviour {

	// Use this for initialization
	void Start () 
    {
        // Preloads the interstitial so the exit button can show it.
        AdmobAd.Instance().LoadInterstitialAd(true);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
