using UnityEngine;

/// <summary>
/// The settings of one level: its objective text, how many customers it takes, and its type.
/// </summary>
public class LevelModel : MonoBehaviour {

	public string levelText;
	public int numOfCustomer;
	public bool isCustomer, isSpy, isCriminal, isCop;
}
