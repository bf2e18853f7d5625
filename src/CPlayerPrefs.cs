/*
 * Every typed getter and setter goes through GetString and SetString as text in the invariant
 * culture. The flag set by useRijndael applies to both key names and values. Because the stored
 * key name changes with the flag, a value written in one mode is not found in the other. A missing
 * or empty value, or one that fails to decrypt, gives the caller's default.
 */
using System;
using System.Globalization;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

/// <summary>
/// PlayerPrefs with defaults for missing keys; every value is kept as a string. With useRijndael on,
/// keys and values are stored AES-encrypted under a key derived from the product name.
/// </summary>
public static class CPlayerPrefs
{
    private static bool encrypted;
    private static Aes aes;

    /// <summary>
    /// Only sets the flag; the cipher is created on the first encrypt or decrypt.
    /// </summary>
    public static void useRijndael(bool on)
    {
        encrypted = on;
    }

    public static string GetString(string key, string def = "")
    {
        string value = PlayerPrefs.GetString(StoredKey(key));
        if (string.IsNullOrEmpty(value))
        {
            return def;
        }
        if (!encrypted)
        {
            return value;
        }
        // Bad Base64 or a wrong padding both throw, and either one returns def instead.
        try
        {
            return Decrypt(value);
        }
        catch (Exception)
        {
            return def;
        }
    }

    public static void SetString(string key, string value)
    {
        PlayerPrefs.SetString(StoredKey(key), encrypted ? Encrypt(value) : value);
    }

    public static int GetInt(string key, int def = 0)
    {
        int value;
        // Text that isn't an integer gives def; for example, "12" reads as 12 and "abc" as def.
        return int.TryParse(GetString(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value) ? value : def;
    }

    public static void SetInt(string key, int value)
    {
        SetString(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public static bool GetBool(string key, bool def)
    {
        // A missing key falls back to def as 1 or 0. Any stored int other than 1 reads as false.
        return GetInt(key, def ? 1 : 0) == 1;
    }

    public static void SetBool(string key, bool value)
    {
        SetInt(key, value ? 1 : 0);
    }

    public static void DeleteAll()
    {
        PlayerPrefs.DeleteAll();
    }

    public static void Save()
    {
        PlayerPrefs.Save();
    }

    private static string StoredKey(string key)
    {
        return encrypted ? Encrypt(key) : key;
    }

    private static Aes Cipher()
    {
        if (aes == null)
        {
            // The 32-byte SHA-256 hash becomes a 256-bit AES key, and its 16-byte MD5 becomes the
            // IV. Both are the same on every run, so the same text always encrypts to the same
            // string, which lets StoredKey's output serve as a lookup key.
            byte[] hash = SHA256.HashData(Encoding.UTF8.GetBytes(Application.productName + "/CPlayerPrefs"));
            aes = Aes.Create();
            aes.Key = hash;
            aes.IV = MD5.HashData(hash);
        }
        return aes;
    }

    private static string Encrypt(string text)
    {
        byte[] bytes = Encoding.UTF8.GetBytes(text);
        // EncryptCbc pads with PKCS7 by default, and Decrypt uses the same key, IV and padding.
        return Convert.ToBase64String(Cipher().EncryptCbc(bytes, Cipher().IV));
    }

    private static string Decrypt(string text)
    {
        byte[] bytes = Convert.FromBase64String(text);
        return Encoding.UTF8.GetString(Cipher().DecryptCbc(bytes, Cipher().IV));
    }
}
