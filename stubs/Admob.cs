// Stand-in for the AdMob plug-in (namespace admob): no network. A loaded interstitial is ready until it is
// shown, and what an ad would show is printed as one line.
using System;

namespace admob {
	public class AdSize {
		public static readonly AdSize Banner = new AdSize();
	}

	public static class AdPosition {
		public const int TOP_CENTER = 1;
	}

	public class Admob {
		private static readonly Admob instance = new Admob();
		private bool interstitialReady;

		public static Admob Instance () { return instance; }

		public void initAdmob (string bannerID, string fullID) { Console.WriteLine("ad init"); }

		public void loadInterstitial () { interstitialReady = true; }

		public bool isInterstitialReady () { return interstitialReady; }

		public void showInterstitial () {
			interstitialReady = false;
			Console.WriteLine("ad interstitial shown");
		}

		public void showBannerRelative (AdSize size, int position, int marginY, string instanceName) {
			Console.WriteLine("ad banner " + instanceName);
		}
	}
}
