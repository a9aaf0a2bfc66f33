/*
 * Wraps Unity PlayerPrefs so every key goes through ExMethod.Base64Encry and each value through
 * ExMethod's matching pair for its type. Getters pass the default through the same forward step,
 * so a missing key comes back as the default after the reverse step.
 */
using UnityEngine;

public class PGPlayerPrefs
{
    public static void SetInt(string key, int value)
    {
        PlayerPrefs.SetInt(ExMethod.Base64Encry(key), ExMethod.IntEncry(value));
    }

    public static int GetInt(string key, int defaulInt)
    {
        // Because the default is stored-form, a missing key makes IntDecry return defaulInt
        // unchanged.
        return ExMethod.IntDecry(PlayerPrefs.GetInt(ExMethod.Base64Encry(key), ExMethod.IntEncry(defaulInt)));
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(ExMethod.Base64Encry(key), ExMethod.Base64Encry(value));
    }

    public static string GetString(string key, string defaulStr)
    {
        return ExMethod.Base64Decry(PlayerPrefs.GetString(ExMethod.Base64Encry(key), ExMethod.Base64Encry(defaulStr)));
    }

    public static void SetFloat(string key, float value)
    {
        // Floats use the string slot via ToString, so GetString on this key also reads it.
        PlayerPrefs.SetString(ExMethod.Base64Encry(key), ExMethod.Base64Encry(value.ToString()));
    }

    public static float GetFloat(string key, float defaulFloat)
    {
        string temp = ExMethod.Base64Decry(PlayerPrefs.GetString(ExMethod.Base64Encry(key), ExMethod.Base64Encry(defaulFloat.ToString())));
        // Parsing follows the current culture, like ToString in SetFloat. Text that is not a float
        // throws here.
        return float.Parse(temp);
    }

    public static bool HasKey(string key)
    {
        return PlayerPrefs.HasKey(ExMethod.Base64Encry(key));
    }

    public static void DeleteKey(string key)
    {
        PlayerPrefs.DeleteKey(ExMethod.Base64Encry(key));
    }

    public static void DeleteAll()
    {
        // This clears every PlayerPrefs entry, including keys not written through this class.
        PlayerPrefs.DeleteAll();
    }
}
