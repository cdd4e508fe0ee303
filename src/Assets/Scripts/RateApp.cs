/*
 * Opens the app's store listing through Application.OpenURL.
 */
using UnityEngine;

public class RateApp
{
	public RateApp()
	{

	}

	public static void OpenRateApp()
	{
		Application.OpenURL( "http://play.google.com/store/apps/details?id=com.talbetro.cookieclickersavetheworld" );
	}
}
