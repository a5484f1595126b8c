// Stand-in for the Chartboost ad network SDK's CBLocation (plain): the named place in the game an ad is shown at.
namespace ChartboostSDK {
	public sealed class CBLocation {
		public static readonly CBLocation Default = new CBLocation("Default");

		private readonly string name;

		private CBLocation(string name) {
			this.name = name;
		}

		public override string ToString() {
			return name;
		}
	}
}
