/*
 * Gathers per-user details: the device identifier, a referrer, and a user agent and locale fetched
 * from Android Java objects in the constructor. The referrer is kept in PlayerPrefs and fetched
 * again while it still reads the default.
 */
using System;
using System.Collections.Generic;
using Analytics;
using UnityEngine;

public class UserData 
{
	// ID
	private string _id;
	public string ID {
		get { return _id; }
	}

	public int TIME
	{
		get
		{
			// Whole seconds since the Unix epoch, measured from DateTime.Now in local time, so the
			// value shifts with the time zone.
			return (int)DateTime.Now.Subtract(new DateTime(1970, 01, 01)).TotalSeconds;
		}
	}

	// local
	private string _local = "PC";
	public string Local
	{
		get { return _local; }
	}


	// user_agent
	private string _userAgent = "PC";
	public string UserAgent
	{
		get { return _userAgent; }
	}

	// refer
	private string _refer = "PC";
	public string Refer
	{
		get { return _refer; }
	}

  
	AndroidJavaObject context;
	AndroidJavaObject tracker;
	AndroidJavaObject referAndroid;

	public UserData () 
	{

		_id = SystemInfo.deviceUniqueIdentifier;
  
		_refer = PlayerPrefs.GetString ("_refer", "google-play");

		AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
		context = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");	
		tracker = new AndroidJavaObject("com.TelreTia.UserData", new object[] {});
		referAndroid = new AndroidJavaObject("com.TelreTia.RefLogic", new object[]{});

		_userAgent = tracker.Call<string>("GetUserAgent");

		if (_refer == "google-play") {
						
			_refer = referAndroid.CallStatic<string> ("GetRefer");

			PlayerPrefs.SetString ("_refer", _refer);
			PlayerPrefs.Save ();
			Debug.LogError (_refer);

			// The install_ref flag makes the Flurry ref event fire at most once per install.
			if (!PlayerPrefs.HasKey ("install_ref")) {				
				var parameters = new Dictionary<string, string> {
						{"ref",_refer}
					};

				var flurry = MonoSingleton<Flurry>.Instance;
				flurry.LogEvent ("ref", parameters);

				PlayerPrefs.SetFloat ("install_ref", 1f);
			}
			
		}

		_local = tracker.Call<string> ("GetLocal", context);
	}
	
}
