public class LevelProfile {

	// The level being played.
	public static LevelProfile main;

	public int width;
	public int height;
	public int chipCount;
}
