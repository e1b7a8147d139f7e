// Stand-in for the AdMob plug-in: records each interstitial asked for and shows nothing.
using System.Collections.Generic;

public class AdmobAd
{
	static AdmobAd instance;
	public readonly List<string> asked = new List<string>();

	public static AdmobAd Instance()
	{
		if (instance == null) instance = new AdmobAd();
		return instance;
	}

	public void LoadInterstitialAd(bool option) { asked.Add("load " + option); }

	public void ShowInterstitialAd() { asked.Add("show"); }
}
