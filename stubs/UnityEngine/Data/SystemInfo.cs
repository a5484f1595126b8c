// Stand-in for the Unity engine's SystemInfo (this machine, seen as a phone).
using System;
using System.Runtime.InteropServices;
using System.Security.Cryptography;
using System.Text;

namespace UnityEngine
{
	public static class SystemInfo
	{
		private static string uniqueIdentifier;

		// Stable on one machine: a hash of the machine and user names, as hex.
		public static string deviceUniqueIdentifier
		{
			get
			{
				if (uniqueIdentifier == null)
				{
					byte[] hash = SHA1.HashData(Encoding.UTF8.GetBytes(Environment.MachineName + "/" + Environment.UserName));
					uniqueIdentifier = Convert.ToHexString(hash).ToLowerInvariant();
				}
				return uniqueIdentifier;
			}
		}

		public static DeviceType deviceType => DeviceType.Handheld;
		public static string deviceModel => "Stand-in phone";
		public static string operatingSystem => "Android OS (stand-in on " + RuntimeInformation.OSDescription + ")";
	}
}
