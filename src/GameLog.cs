/*
 * Keeps text logs in PlayerPrefs, each key holding one string passed through StringCipher, with
 * entries joined by '|'. A stored value that throws during Decrypt is discarded: appending
 * replaces it with the new text alone, and reading deletes it.
 */
using UnityEngine;

public class GameLog
{
    public static void AddLog(string key, string text)
    {
        if (PlayerPrefs.HasKey(key))
        {
            try
            {
                // Appending decrypts the whole log, adds the new entry and re-encrypts; e.g. "a"
                // then "b" stores "a|b". Any exception falls back to storing only text.
                PlayerPrefs.SetString(key, GameSecurity.StringCipher.Encrypt(GameSecurity.StringCipher.Decrypt(PlayerPrefs.GetString(key)) + '|' + text));
            }
            catch
            {
                PlayerPrefs.SetString(key, GameSecurity.StringCipher.Encrypt(text));
            }
        }
        else
        {
            PlayerPrefs.SetString(key, GameSecurity.StringCipher.Encrypt(text));
        }
    }

    public static string GetLog(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            try
            {
                return GameSecurity.StringCipher.Decrypt(PlayerPrefs.GetString(key));
            }
            catch
            {
                // Deleting the unreadable value makes later reads return null as for a missing
                // key.
                PlayerPrefs.DeleteKey(key);
                return null;
            }
        }

        return null;
    }

    public static void ClearLog(string key)
    {
        if (PlayerPrefs.HasKey(key))
        {
            PlayerPrefs.DeleteKey(key);
        }
    }
}
