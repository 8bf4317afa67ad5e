/// <summary>
/// Formats the timer text.
/// </summary>
public class TimerUtility {

	// The time left as "m:ss" in whole seconds, e.g. 75.6 gives "1:15".
	public static string SecToMin(float sec){
		int seconds = (int)sec;
		return seconds / 60 + ":" + (seconds % 60).ToString("00");
	}
}
