// Stand-in for the mobile plug-in's share utility: plain; the mail composer is printed on one line.
using UnityEngine;

public static class UM_ShareUtility {

	public static void SendMail(string subject, string body, string recipients) {
		Debug.Log("Mail to " + recipients + ", subject \"" + subject + "\", body \"" + OneLine(body) + "\"");
	}

	private static string OneLine(string text) {
		if (text == null) {
			return string.Empty;
		}
		return text.Replace("\r", "\\r").Replace("\n", "\\n");
	}
}
