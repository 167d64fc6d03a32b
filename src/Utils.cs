using UnityEngine;

/// <summary>
/// The art is laid out for an 800 x 480 screen; getX and getY scale a position or size on it to
/// the real screen.
/// </summary>
public class Utils {
	
	public static float getX(float x){
		return x * Screen.width / 800f;
	}
	
	public static float getY(float y){
		return y * Screen.height / 480f;
	}
	
	public static bool isInternetConnected(){
		return Application.internetReachability != NetworkReachability.NotReachable;
	}
}
