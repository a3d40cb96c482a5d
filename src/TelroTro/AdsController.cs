/*
 * Static wrapper over the UM_AdManager singleton and Unity Ads. init runs once, banner calls act
 * on the single id stored by prepareBanner, interstitials are limited to one per 120 seconds, and
 * rewarded videos pass a gamerSid built from ZallaDexLogin.GameServer.
 */
using UnityEngine;
using UnityEngine.Advertisements;

namespace TelroTro {
	public class AdsController {
		static bool inited=false;
		static bool interstitialReady = false;
		
		static GoogleMobileAdBanner banner = null;

		private static float cooldownTimer;

		/// <summary>
		/// -1 until prepareBanner runs; every banner method returns early while it is -1.
		/// </summary>
		private static int bID=-1;
		
		//initialize the ad controller
		public static void init( string appKey = "YOUR_UNITY_ADS_GAME_ID"  ) {
			//if already init, just return
			if( inited )  return;

            SA_Singleton<UM_AdManager>.Instance.Init();
			
            Advertisement.Initialize(appKey, false);

			// Backdating by 120 seconds lets the first interstitial show at once.
			cooldownTimer = Time.time - 120.0f;
			
			//set inited 
			inited=true;
		}

        //prepare banner
        public static void prepareBanner(bool showOnLoad = true, int x = 0, int y = 0) {
            // Creates a banner anchored at upper center and keeps its id; a second call overwrites
            // the stored id.
            bID = SA_Singleton<UM_AdManager>.Instance.CreateAdBanner(TextAnchor.UpperCenter);
        }

        static void OnBannerLoaded( GoogleMobileAdBanner b ) {
        }
		
		//show banner
		public static void showBanner()  {
            // Shows only a loaded banner that is not already on screen.
            if (bID == -1) return;
            if (!SA_Singleton<UM_AdManager>.Instance.IsBannerLoaded(bID)) return;
            if (SA_Singleton<UM_AdManager>.Instance.IsBannerOnScreen (bID)) return;
            SA_Singleton<UM_AdManager>.Instance.ShowBanner(bID);
        }

		//hide banner
		public static void hideBanner() {
            if (bID == -1) return;
            if (!SA_Singleton<UM_AdManager>.Instance.IsBannerLoaded(bID)) return;
            if (!SA_Singleton<UM_AdManager>.Instance.IsBannerOnScreen (bID)) return;
            SA_Singleton<UM_AdManager>.Instance.HideBanner(bID);
        }
		
		//refesh banner
		public static void refreshBanner() {
            if (bID == -1) return;
            if (!SA_Singleton<UM_AdManager>.Instance.IsBannerLoaded(bID)) return;
            // A hidden banner is shown before being refreshed.
            if (!SA_Singleton<UM_AdManager>.Instance.IsBannerOnScreen ( bID )) SA_Singleton<UM_AdManager>.Instance.ShowBanner ( bID );
            SA_Singleton<UM_AdManager>.Instance.RefreshBanner(bID);
        }
		
		//show interstitial
		public static void showInterstitial() {
            // E.g. shown at 10 s, a call at 100 s is ignored and one at 130 s shows; only a shown
            // ad restarts the timer.
            if(Time.time-cooldownTimer<120) return;
            cooldownTimer=Time.time;
            SA_Singleton<UM_AdManager>.Instance.StartInterstitialAd();
        }

        public static void showRewardedAd()
        {
            ShowOptions option = new ShowOptions();
            // gamerSid is built from ZallaDexLogin.GameServer's GameID and IMEI joined with '.'.
            option.gamerSid = ZallaDexLogin.GameServer.GameID + '.' + ZallaDexLogin.GameServer.IMEI;
            Advertisement.Show("rewardedVideoZone",option);
        }
	}
}
