/*
 * Keeps int and float values in PlayerPrefs in a form that is not plain text: the value's text is
 * XOR-ed with a fixed key and stored as Base64. A missing value, or one that does not decode, gives the
 * default.
 */
using System;
using System.Globalization;
using System.Text;
using UnityEngine;

public class PlayerPrefsX {
    private static readonly byte[] m_Key = Encoding.ASCII.GetBytes("TimeBlockLink");

    public static int SecurityGetInt(string key, int defaultValue) {
        int value;
        if (int.TryParse(SecurityGet(key), NumberStyles.Integer, CultureInfo.InvariantCulture, out value)) {
            return value;
        }
        return defaultValue;
    }

    public static void SecuritySetInt(string key, int value) {
        SecuritySet(key, value.ToString(CultureInfo.InvariantCulture));
    }

    public static float SecurityGetFloat(string key, float defaultValue) {
        float value;
        if (float.TryParse(SecurityGet(key), NumberStyles.Float, CultureInfo.InvariantCulture, out value)) {
            return value;
        }
        return defaultValue;
    }

    public static void SecuritySetFloat(string key, float value) {
        SecuritySet(key, value.ToString("R", CultureInfo.InvariantCulture));
    }

    private static string SecurityGet(string key) {
        try {
            return Encoding.UTF8.GetString(Crypt(Convert.FromBase64String(PlayerPrefs.GetString(key, ""))));
        }
        catch (FormatException) {
            return null;
        }
    }

    private static void SecuritySet(string key, string value) {
        PlayerPrefs.SetString(key, Convert.ToBase64String(Crypt(Encoding.UTF8.GetBytes(value))));
    }

    // XOR-ing twice with the key gives the data back.
    private static byte[] Crypt(byte[] data) {
        for (int i = 0; data.Length > i; ++i) {
            data[i] ^= m_Key[i % m_Key.Length];
        }
        return data;
    }
}
