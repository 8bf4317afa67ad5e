/// <summary>
/// Values kept across scenes.
/// </summary>
public class MyGameConstants {

	// The scene the loading screen loads.
	public static int sceneToLoad;
}
