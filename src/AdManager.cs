using UnityEngine;
using UnityEngine.UI;
using admob;


// 구글 Admob 광고용 

public class AdManager : MonoBehaviour {
	public static AdManager MyInstance;

	private string bannerAd;	// 배너 광고ID코드 저장.
	private string videoAd;		// 비디오 광고ID코드 저장.

	// 해당 설치후 처음 실행에 광고표시를 하며, 재실행시 Playefs에 저장된 값으로 광고표시를 설정(예:앱을 다시 실행했을때 광고를 다시 표시X)	
	private int adShowCount;	// 광고표시 횟수
	private bool isAllowAd;		// 광고표시여부


	private void Awake () {
	 	// Only the first instance registers; later ones stay alive but cannot be reached through
	 	// MyInstance.
	 	if (MyInstance == null) {
	 		MyInstance = this;
	 	} 
	}
	
	private void Start () {
		bannerAd = "Your-Banner-ID";	// AdMob 에서 새로 발급받은 '배너ID 코드' 붙여넣기
		videoAd = "Your-Video-ID-Codde";	// AdMob 에서 새로 발급받은 '동영상ID 코드' 붙여넣기

        // A missing key reads as 0, so ads are allowed until one has actually been shown.
        adShowCount = PlayerPrefs.GetInt("adShowCount");
    	if (adShowCount == 0) {
    		isAllowAd = true;
    	}else {
    		isAllowAd = false;
    	}

		if (isAllowAd) {
		    Admob.Instance().initAdmob(bannerAd, videoAd);  // AdMob에서 초기화 및 실행
		    Admob.Instance().loadInterstitial();    // AdMob에서 비디오 광고를 지정된 광고ID에서 불러오기 및 실행.
		}
	}



	// 비디오 광고 보여줌.
	public void FuncShowVideoAd () {
		if ( isAllowAd && Admob.Instance().isInterstitialReady()) {
			// This is saved only when an ad is ready and shown, so later launches skip ad setup;
			// if no ad was ever ready, the count stays 0.
			PlayerPrefs.SetInt("adShowCount", 1);
    		Admob.Instance().showInterstitial();	// 광고 표시	
    	}
	}


	// 배너 광고 보여줌.
	private void FuncShowBannerAd () {
		Admob.Instance().showBannerRelative(AdSize.Banner, AdPosition.TOP_CENTER, 5, "defaultBanner");
	}

}
