// Stand-in for the Android plug-in (AndroidPlugin.Core): no device here, so what it reports are
// plain values that the host sets as the device would.
namespace AndroidPlugin {

	public static class Core {
		public static bool amazonDevice;
		public static string PackageName = "";

		public static bool IsAmazon() {
			return amazonDevice;
		}
	}
}
