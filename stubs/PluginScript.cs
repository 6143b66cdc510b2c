// Stand-in for the analytics plug-in (PluginScript): nothing is sent; each tracked path is written
// as one line to standard output.
public class PluginScript {
	public static PluginScript Instance = new PluginScript();

	public void track(string path) {
		System.Console.WriteLine("track " + path);
	}
}
