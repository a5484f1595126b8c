// Stand-in for the PlayerPrefsElite plug-in (preferences with encryption): plain; strings are kept in
// UnityEngine.PlayerPrefs, and EncryptString / DecryptString are AES with a fixed key and IV, as Base64
// text. This is the save's storage format, so the key must stay the same from run to run.
using System;
using System.Security.Cryptography;
using System.Text;
using UnityEngine;

public static class PlayerPrefsElite {

	private static readonly byte[] aesKey = SHA256.HashData(Encoding.UTF8.GetBytes("PlayerPrefsElite fixed key"));
	private static readonly byte[] aesIv = MD5.HashData(Encoding.UTF8.GetBytes("PlayerPrefsElite fixed iv"));

	public static void SetString(string key, string value) {
		PlayerPrefs.SetString(key, value);
	}

	/// Null when the key was never set.
	public static string GetString(string key) {
		if (!PlayerPrefs.HasKey(key)) {
			return null;
		}
		return PlayerPrefs.GetString(key);
	}

	public static string EncryptString(string plainText) {
		using (Aes aes = CreateAes()) {
			byte[] plain = Encoding.UTF8.GetBytes(plainText);
			return Convert.ToBase64String(aes.EncryptCbc(plain, aesIv, PaddingMode.PKCS7));
		}
	}

	public static string DecryptString(string cipherText) {
		using (Aes aes = CreateAes()) {
			byte[] cipher = Convert.FromBase64String(cipherText);
			return Encoding.UTF8.GetString(aes.DecryptCbc(cipher, aesIv, PaddingMode.PKCS7));
		}
	}

	private static Aes CreateAes() {
		Aes aes = Aes.Create();
		aes.Key = aesKey;
		return aes;
	}
}
