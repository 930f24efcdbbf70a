/*
 * Stores build and connection flags in static fields and keeps user preferences in PlayerPrefs.
 * Each setter writes its key and calls PlayerPrefs.Save immediately. The password is kept only in
 * memory, and setting it removes any stored "password" key.
 */
using System;
using UnityEngine;

public class Settings {

	public static bool RELEASE = true;

	public static bool DEBUG_MODE = false;
    public static bool OFFLINE_MODE = false;

	public static string API_URL = "http://192.168.0.100:50020/v1";

	public static UInt32 Uid {
		get {
			// The uint-to-int casts keep the bits unchanged, so values above int.MaxValue
			// round-trip. A missing key reads as 0.
			return (UInt32)PlayerPrefs.GetInt("uid");
		}
		set {
			PlayerPrefs.SetInt ("uid", (int)value);
			PlayerPrefs.Save ();
		}
	}

	public static string Uuid {
		get {
			return PlayerPrefs.GetString("uuid");
		}
		set {
			PlayerPrefs.SetString ("uuid", value);
			PlayerPrefs.Save ();
		}
	}

	public static string NickName {
		get {
			return PlayerPrefs.GetString ("nickname");
		}
		set {
			PlayerPrefs.SetString ("nickname", value);
			PlayerPrefs.Save ();
		}
	}

	public static string Status {
		get {
			return PlayerPrefs.GetString ("status");
		}
		set {
			PlayerPrefs.SetString ("status", value);
			PlayerPrefs.Save ();
		}
	}

	public static bool SoundEnabled {
		get {
			// 0 means enabled and -1 means disabled. Because GetInt returns 0 for a missing key,
			// these settings read as enabled until they are first set to false.
			return PlayerPrefs.GetInt ("sound_enabled") == 0;
		}
		set {
			PlayerPrefs.SetInt ("sound_enabled", value == true ? 0 : -1);
			PlayerPrefs.Save ();
		}
	}

	public static bool MusicEnabled {
		get {
			return PlayerPrefs.GetInt ("music_enabled") == 0;
		}
		set {
			PlayerPrefs.SetInt ("music_enabled", value == true ? 0 : -1);
			PlayerPrefs.Save ();
		}
	}

	public static bool BettingsStyleModernEnabled {
		get {
			return PlayerPrefs.GetInt ("betting_style_modern_enabled") == 0;
		}
		set {
			PlayerPrefs.SetInt ("betting_style_modern_enabled", value == true ? 0 : -1);
			PlayerPrefs.Save ();
		}
	}

	public static int LoginMethod {
		get {
			return PlayerPrefs.GetInt ("login_method");
		}
		set {
			PlayerPrefs.SetInt ("login_method", value);
			PlayerPrefs.Save ();
		}
	}

	public static string Email{
		get {
			return PlayerPrefs.GetString ("email");
		}
		set {
			PlayerPrefs.SetString ("email", value);
			PlayerPrefs.Save ();
		}
	}

	/// <summary>
	/// Held for the process lifetime only and empty at start.
	/// </summary>
	static string password = string.Empty;
	public static string Password{
		get {
			return password;
		}
		set {
			password = value;
			PlayerPrefs.DeleteKey ("password");
			PlayerPrefs.Save ();
		}
	}

}
