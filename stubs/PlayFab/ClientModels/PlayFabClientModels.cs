// Stand-in for the backend SDK's client request and result models: plain data, only the fields the
// game sets or reads.
using System.Collections.Generic;

namespace PlayFab.ClientModels {

	public class LoginWithCustomIDRequest {
		public string TitleId;
		public bool? CreateAccount;
		public string CustomId;
	}

	public class LoginWithFacebookRequest {
		public string TitleId;
		public bool? CreateAccount;
		public string AccessToken;
	}

	public class LoginResult {
		public string PlayFabId;
		public bool NewlyCreated;
	}

	public class GetUserDataRequest {
		public string PlayFabId;
		public List<string> Keys;
	}

	public class GetUserDataResult {
		public Dictionary<string, UserDataRecord> Data;
	}

	public class UserDataRecord {
		public string Value;
	}

	public class UpdateUserDataRequest {
		public Dictionary<string, string> Data;
	}

	public class UpdateUserDataResult {
	}

	public class LinkFacebookAccountRequest {
		public string AccessToken;
		public bool? ForceLink;
	}

	public class LinkFacebookAccountResult {
	}
}
