// Stand-in for the backend SDK's error answer: plain; the message of a failed call.
namespace PlayFab {

	public class PlayFabError {

		public string ErrorMessage;

		public PlayFabError(string errorMessage) {
			ErrorMessage = errorMessage;
		}

		public override string ToString() {
			return ErrorMessage;
		}
	}
}
