/*
 * Provides a PlayerPrefs-style API backed by Soomla's KeyValueStorage. GamePlayerPrefs forwards to
 * GameStorage, which prefixes each key with "game." and stores every value as a string, parsing it
 * back on read. Writes go straight to storage, so Save has nothing to do.
 */
using System;
using UnityEngine;
using Soomla;
using Soomla.Store;

public static class GamePlayerPrefs
{
	public static void Save ()
	{
	}
	
	public static string GetString (string key, string def = "")
	{
		return GameStorage.GetValue(key, def);
	}
	
	public static int GetInt (string key, int def = 0)
	{
		return GameStorage.GetValue(key, def);
	}
	
	public static float GetFloat (string key, float def = 0.0f)
	{
		return GameStorage.GetValue(key, def);
	}
	
	public static bool GetBool (string key, bool def = false)
	{
		return GameStorage.GetValue(key, def);
	}
	
	public static void SetString (string key, string val)
	{
		GameStorage.SetValue(key, val);
	}
	
	public static void SetInt (string key, int val)
	{
		GameStorage.SetValue(key, val);
	}
	
	public static void SetFloat (string key, float val)
	{
		GameStorage.SetValue(key, val);
	}
	
	public static void SetBool (string key, bool val)
	{
		GameStorage.SetValue(key, val);
	}
	
	/// <summary>
	/// A stored empty string reads as missing, because GetValue swaps empty results for the
	/// default.
	/// </summary>
	public static bool HasKey (string key)
	{
		string val = GameStorage.GetValue(key, (string)null);
		
		return val != null;
	}
	
	public static void DeleteKey (string key)
	{
		GameStorage.DeleteKeyValue(key);
	}
	
	/// <summary>
	/// Always throws, so keys must be removed one at a time with DeleteKey.
	/// </summary>
	public static void DeleteAll ()
	{
		throw new System.Exception("DeleteAll is not possible with this version of GamePlayerPrefs");
	}
}

public static class GameStorage
{
	private const string GAME_KEY_PREFIX = "game.";

	public static string GetValue (string key, string def = "")
	{
		string result = Soomla.KeyValueStorage.GetValue(GenerateDBKey(key));
		// Both null and empty results fall back to the default.
		if (string.IsNullOrEmpty(result))
		{
			result = def;
		}
		
		return result;
	}
	
	public static int GetValue (string key, int def = 0)
	{
		// The default is turned into a string so a missing key parses back to it; a stored value
		// that is not a valid number makes Convert throw.
		return Convert.ToInt32(GetValue(key, Convert.ToString(def)));
	}
	
	public static float GetValue (string key, float def = 0.0f)
	{
		return (float) Convert.ToDouble(GetValue(key, Convert.ToString(def)));
	}
	
	public static bool GetValue (string key, bool def = false)
	{
		return Convert.ToBoolean(GetValue(key, Convert.ToString(def)));
	}
	
	public static void SetValue (string key, string val)
	{
		Soomla.KeyValueStorage.SetValue (GenerateDBKey(key), val);
	}
	
	public static void SetValue (string key, int val)
	{
		SetValue(key, Convert.ToString(val));
	}
	
	public static void SetValue (string key, float val)
	{
		SetValue(key, Convert.ToString(val));
	}
	
	public static void SetValue (string key, bool val)
	{
		SetValue(key, Convert.ToString(val));
	}

	
	public static void DeleteKeyValue (string key)
	{
		Soomla.KeyValueStorage.DeleteKeyValue (GenerateDBKey(key));
	}

	
	/// <summary>
	/// For example, "Speed" becomes "game.Speed".
	/// </summary>
	private static string GenerateDBKey(string key)
	{
		return string.Format("{0}{1}", GAME_KEY_PREFIX, key);
	}
}
