// Stand-in for the backend SDK's client API (player accounts and their cloud data): plain; accounts, the
// session and the data live in memory for the run (cleared by Host.Reset). Each call answers at once
// through its callbacks and prints one line for what would go over the network.
using System;
using System.Collections.Generic;
using PlayFab.ClientModels;
using UnityEngine;

namespace PlayFab {

	public static class PlayFabClientAPI {

		private class Account {
			public string PlayFabId;
			public string FacebookToken;
			public readonly Dictionary<string, string> Data = new Dictionary<string, string>();
		}

		private static readonly Dictionary<string, Account> accountsById = new Dictionary<string, Account>();
		private static readonly Dictionary<string, Account> accountsByCustomId = new Dictionary<string, Account>();
		private static readonly Dictionary<string, Account> accountsByFacebookToken = new Dictionary<string, Account>();
		private static Account loggedIn;
		private static int accountsMade;

		static PlayFabClientAPI() {
			Host.Resetting += () => {
				accountsById.Clear();
				accountsByCustomId.Clear();
				accountsByFacebookToken.Clear();
				loggedIn = null;
				accountsMade = 0;
			};
		}

		public static void LoginWithCustomID(LoginWithCustomIDRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) {
			string call = "LoginWithCustomID " + request.CustomId;
			if (string.IsNullOrEmpty(request.CustomId)) {
				Fail(call, "CustomId is required", errorCallback);
				return;
			}
			Login(call, accountsByCustomId, request.CustomId, request.CreateAccount == true, null, resultCallback, errorCallback);
		}

		public static void LoginWithFacebook(LoginWithFacebookRequest request, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) {
			string call = "LoginWithFacebook";
			if (string.IsNullOrEmpty(request.AccessToken)) {
				Fail(call, "AccessToken is required", errorCallback);
				return;
			}
			// Accounts are looked up by the token string itself, not by a Facebook user verified
			// with Facebook as the service does, so a different token for the same person would
			// create another account.
			Login(call, accountsByFacebookToken, request.AccessToken, request.CreateAccount == true, request.AccessToken, resultCallback, errorCallback);
		}

		/// PlayFabId null means the logged-in player; another player's data is private, so none of it
		/// is returned.
		public static void GetUserData(GetUserDataRequest request, Action<GetUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) {
			string call = "GetUserData " + (request.PlayFabId ?? "(self)");
			if (loggedIn == null) {
				Fail(call, "Must be logged in to call this method", errorCallback);
				return;
			}
			Account account = loggedIn;
			if (!string.IsNullOrEmpty(request.PlayFabId) && !accountsById.TryGetValue(request.PlayFabId, out account)) {
				Fail(call, "User not found", errorCallback);
				return;
			}
			GetUserDataResult result = new GetUserDataResult { Data = new Dictionary<string, UserDataRecord>() };
			if (account == loggedIn) {
				foreach (KeyValuePair<string, string> entry in account.Data) {
					if (request.Keys == null || request.Keys.Count == 0 || request.Keys.Contains(entry.Key)) {
						result.Data[entry.Key] = new UserDataRecord { Value = entry.Value };
					}
				}
			}
			Debug.Log("PlayFab: " + call + " -> " + result.Data.Count + " keys");
			if (resultCallback != null) {
				resultCallback(result);
			}
		}

		/// The given keys are written over the player's data; other keys stay.
		public static void UpdateUserData(UpdateUserDataRequest request, Action<UpdateUserDataResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) {
			string call = "UpdateUserData";
			if (loggedIn == null) {
				Fail(call, "Must be logged in to call this method", errorCallback);
				return;
			}
			List<string> written = new List<string>();
			if (request.Data != null) {
				foreach (KeyValuePair<string, string> entry in request.Data) {
					// No permission is stored with a key, so every key counts as private, whereas
					// the service can mark keys public for other players to read.
					loggedIn.Data[entry.Key] = entry.Value;
					written.Add(entry.Key);
				}
			}
			Debug.Log("PlayFab: " + call + " " + loggedIn.PlayFabId + " -> written: " + string.Join(", ", written));
			if (resultCallback != null) {
				resultCallback(new UpdateUserDataResult());
			}
		}

		/// Links the Facebook token to the logged-in player; with ForceLink the token leaves the player
		/// it was linked to.
		public static void LinkFacebookAccount(LinkFacebookAccountRequest request, Action<LinkFacebookAccountResult> resultCallback, Action<PlayFabError> errorCallback, object customData = null, Dictionary<string, string> extraHeaders = null) {
			string call = "LinkFacebookAccount";
			if (loggedIn == null) {
				Fail(call, "Must be logged in to call this method", errorCallback);
				return;
			}
			if (string.IsNullOrEmpty(request.AccessToken)) {
				Fail(call, "AccessToken is required", errorCallback);
				return;
			}
			if (loggedIn.FacebookToken != null && loggedIn.FacebookToken != request.AccessToken) {
				Fail(call, "This player is already linked to another Facebook account", errorCallback);
				return;
			}
			Account owner;
			if (accountsByFacebookToken.TryGetValue(request.AccessToken, out owner) && owner != loggedIn) {
				if (request.ForceLink != true) {
					Fail(call, "This Facebook account is already linked to another player", errorCallback);
					return;
				}
				owner.FacebookToken = null;
			}
			loggedIn.FacebookToken = request.AccessToken;
			accountsByFacebookToken[request.AccessToken] = loggedIn;
			Debug.Log("PlayFab: " + call + " -> linked to " + loggedIn.PlayFabId);
			if (resultCallback != null) {
				resultCallback(new LinkFacebookAccountResult());
			}
		}

		private static void Login(string call, Dictionary<string, Account> accounts, string key, bool createAccount, string facebookToken, Action<LoginResult> resultCallback, Action<PlayFabError> errorCallback) {
			Account account;
			bool newlyCreated = false;
			if (!accounts.TryGetValue(key, out account)) {
				if (!createAccount) {
					Fail(call, "User not found", errorCallback);
					return;
				}
				accountsMade++;
				account = new Account { PlayFabId = accountsMade.ToString("X16"), FacebookToken = facebookToken };
				accountsById[account.PlayFabId] = account;
				accounts[key] = account;
				newlyCreated = true;
			}
			loggedIn = account;
			Debug.Log("PlayFab: " + call + " -> " + account.PlayFabId + (newlyCreated ? " (new account)" : string.Empty));
			if (resultCallback != null) {
				resultCallback(new LoginResult { PlayFabId = account.PlayFabId, NewlyCreated = newlyCreated });
			}
		}

		private static void Fail(string call, string message, Action<PlayFabError> errorCallback) {
			Debug.Log("PlayFab: " + call + " -> error: " + message);
			if (errorCallback != null) {
				errorCallback(new PlayFabError(message));
			}
		}
	}
}
