/*
 * Obscures values saved to Unity PlayerPrefs using a per-device number, taken as the sum of the
 * character codes of the device's unique identifier. Every Prefs method checks EncryPrefs. When it
 * is false, calls go straight to PlayerPrefs. When it is true, both the key and the value are
 * shifted through SaveEncryString, and ints and floats are stored as encoded strings. Reading a
 * value back needs the same device number and the same EncryPrefs setting that were used when it
 * was written.
 */
using UnityEngine;
using System;
using System.Text.RegularExpressions;

public class DataEncry
{

    public static int EncryBase = 127;
    public static int EncryStart = 31;
    public static bool EncryPrefs = true;

    /// <summary>
    /// Lazily cached on first use; the identifier is trimmed, so surrounding whitespace does not
    /// change the fingerprint.
    /// </summary>
    static string _deviceID;

    static string deviceID
    {
        get
        {
            if (string.IsNullOrEmpty(_deviceID))
            {
                _deviceID = SystemInfo.deviceUniqueIdentifier.Trim();
            }
            return _deviceID;
        }
    }
    public static int IntEncry(int _data)
    {
        // Shift binds looser than addition, so this computes ~((_data + fingerprint) << 1), which
        // IntDecry reverses step by step.
        return ~(_data + GetDeviceFingerPrint() << 1);
    }

    public static int IntDecry(int _data)
    {
        return (~_data >> 1) -  GetDeviceFingerPrint();
    }

    public static float FloatEncry(float _data)
    {
        return -_data;
    }

    public static float FloatDecry(float _data)
    {
        return -_data;
    }

    /// <summary>
    /// Sums the UTF-16 codes of the device ID, so "AB" gives 65 + 66 = 131; any exception falls
    /// back to 11.
    /// </summary>
    static int GetDeviceFingerPrint()
    {
        try
        {
            int num = 0;
            for (int s = deviceID.Length,i = 0; i < s; i++)
            {
                num += Convert.ToInt32(deviceID[i]);
            }
            return num;
        }
        catch
        {
            return 11;
        }
    }

    public static string SaveEncryInt(int srcData)
    {
        // XOR with the fingerprint is undone by the same XOR in SaveDecryInt.
        return SaveEncryString((srcData ^ GetDeviceFingerPrint()).ToString());
    }

    public static int SaveDecryInt(string srcData)
    {
        int i = 0;
        // When parsing fails, TryParse leaves i at 0, so unreadable data yields 0 without the XOR.
        if (int.TryParse(SaveDecryString(srcData), out i))
        {
            i ^= GetDeviceFingerPrint();
        }
        return i;
    }

    public static string SaveEncryFloat(float srcData)
    {
        return SaveEncryString(srcData.ToString());
    }

    public static float SaveDecryFloat(string srcData)
    {
        float f = 0;
        if (float.TryParse(SaveDecryString(srcData), out f))
        {
            return f;
        }
        return 0;
    }
    public static bool IsHanzi(string srcData)
    {
        return Regex.IsMatch(srcData, @"[^\u0000-\u009d]");
    }
    public static string SaveEncryString(string srcData)
    {
        if (srcData == null)
        {
            return string.Empty;

        }
        if (IsHanzi(srcData))
        {
            return srcData;
        }
        // The shift lies in 0..126, so the same device always maps a given character to the same
        // output.
        int pass = GetDeviceFingerPrint() % EncryBase;
        int len = srcData.Length;
        string decryData = string.Empty;
        for (int i = 0; i < len; i++)
        {
            // Each code c becomes (c + pass) % 127 + 31; with pass 5, 'A' (65) gives 70 + 31 = 101
            // ('e').
            decryData += (char)((Convert.ToInt32(srcData[i]) + pass) % EncryBase + EncryStart);
        }
        return decryData;
    }

    public static string SaveDecryString(string srcData)
    {
        if (srcData == null)
        {
            return string.Empty;
        }
        if (IsHanzi(srcData))
        {
            return srcData;
        }
        int pass = GetDeviceFingerPrint() % EncryBase;
        int len = srcData.Length;
        string decryData = string.Empty;
        for (int i = 0; i < len; i++)
        {
            // Adding 2 * EncryBase keeps the operand positive before the modulo; 'e' (101) with
            // pass 5 gives (101 - 31 - 5 + 254) % 127 = 65 ('A').
            decryData += (char)((Convert.ToInt32(srcData[i]) - EncryStart - pass + 2 * EncryBase) % EncryBase);
        }
        return decryData;
    }

    public static void PrefsStringSet(string keyStr, string valueStr)
    {
        Debug.Log("PrefsStringSet" + keyStr);
        if (!EncryPrefs)
        {
            PlayerPrefs.SetString(keyStr, valueStr);
            return;
        }
        // The key is encoded the same way, so later Get, HasKey and Delete calls find the entry
        // only by re-encoding the plain key.
        string keyTemp = SaveEncryString(keyStr);
        PlayerPrefs.SetString(keyTemp, SaveEncryString(valueStr));
    }

    public static string PrefsStringGet(string keyStr, string defaultValueStr = "")
    {
        Debug.Log("PrefsStringGet" + keyStr);
        if (!EncryPrefs)
        {
            return PlayerPrefs.GetString(keyStr, defaultValueStr);
        }
        string keyTemp = SaveEncryString(keyStr);
        string valueTemp = PlayerPrefs.GetString(keyTemp, string.Empty);
        // An empty stored string counts as absent, so the default is returned.
        if (valueTemp == string.Empty)
        {
            return defaultValueStr;
        }
        return SaveDecryString(valueTemp);
    }

    public static void PrefsFloatSet(string keyStr, float valueFloat)
    {
        if (!EncryPrefs)
        {
            PlayerPrefs.SetFloat(keyStr, valueFloat);
            return;
        }
        string keyTemp = SaveEncryString(keyStr);
        PlayerPrefs.SetString(keyTemp, SaveEncryFloat(valueFloat));
    }


    public static float PrefsFloatGet(string keyStr, float defaultValueFloat = 0)
    {
        if (!EncryPrefs)
        {
            return PlayerPrefs.GetFloat(keyStr, defaultValueFloat);
        }
        string keyTemp = SaveEncryString(keyStr);
        string valueTemp = PlayerPrefs.GetString(keyTemp, string.Empty);
        // Unlike PrefsIntGet, this treats an empty stored string as missing instead of checking
        // HasKey.
        if (valueTemp == string.Empty)
        {
            return defaultValueFloat;
        }
        return SaveDecryFloat(valueTemp);
    }

    public static void PrefsIntSet(string keyStr, int valueInt)
    {
        if (!EncryPrefs)
        {
            PlayerPrefs.SetInt(keyStr, valueInt);
            return;
        }
        string keyTemp = SaveEncryString(keyStr);
        PlayerPrefs.SetString(keyTemp, SaveEncryInt(valueInt));
    }
    
    public static int PrefsIntGet(string keyStr, int defaultValueInt = 0)
    {
        if (!EncryPrefs)
        {
            return PlayerPrefs.GetInt(keyStr, defaultValueInt);
        }
        string keyTemp = SaveEncryString(keyStr);
        if (!PlayerPrefs.HasKey(keyTemp))
        {
            return defaultValueInt;
        }
        // Stored text that does not parse decodes to 0, not to the default.
        return SaveDecryInt(PlayerPrefs.GetString(keyTemp));
    }

    public static bool PrefsHasKey( string keyStr)
    {
        if (!EncryPrefs)
        {
            return PlayerPrefs.HasKey(keyStr);
        }
        string keyTemp = SaveEncryString(keyStr);
        if (PlayerPrefs.HasKey(keyTemp))
        {
            return true;
        }
        return false;
    }
    public static void PrefsDeleteAll()
    {
        // Clears every PlayerPrefs entry, encoded or not, whatever EncryPrefs is set to.
        PlayerPrefs.DeleteAll();
    }
    public static void PrefsDeleteKey(string keyStr)
    {
        if (!EncryPrefs)
        {
            PlayerPrefs.DeleteKey(keyStr);
            return;
        }
        // PrefsHasKey encodes the key itself, so the plain key is passed here.
        if (PrefsHasKey(keyStr))
        {
            string keyTemp = SaveEncryString(keyStr);
            PlayerPrefs.DeleteKey(keyTemp);
        }
    }
}
