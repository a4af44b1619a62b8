/*
 * Holds a static client version number and an App Store page URL.
 */
using UnityEngine;

public class Appstore{
		
	public static int version = 1001;
	
	public static string url = "https://itunes.apple.com/us/app/zombie-bane/idAPP_ID_PLACEHOLDER?l=zh&ls=1&mt=8";
}
