/*
 * Stores booleans in PlayerPrefs as the int 1 or 0.
 */
using UnityEngine;

public class PlayerPrefsX
{
    public static void SetBool(string name, bool booleanValue)
    {
        PlayerPrefs.SetInt(name, booleanValue ? 1 : 0);
    }
 
    public static bool GetBool(string name)
    {
        // Any stored value other than 1 reads as false, and a missing key does too, through
        // GetInt's default of 0.
        return PlayerPrefs.GetInt(name) == 1 ? true : false;
    }
 
    public static bool GetBool(string name, bool defaultValue)
    {
        if (PlayerPrefs.HasKey(name))
        {
            return GetBool(name);
        }
 
        return defaultValue;
    }
}   
