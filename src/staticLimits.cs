using UnityEngine;

public class staticLimits {

	/// <summary>
	/// Next is open when the level just played has stars and the next level's scene exists.
	/// </summary>
	public static bool isValidNext(){
		return MyPrefab.getLevelStar (MyPrefab.activeLevel) > 0
			&& Application.CanStreamedLevelBeLoaded ("pist_" + (MyPrefab.activeLevel + 1).ToString ("00"));
	}

	/// <summary>
	/// Moves the active level to the next one and returns its scene name.
	/// </summary>
	public static string getNextLevelName(){
		MyPrefab.activeLevel++;
		return "pist_" + MyPrefab.activeLevel.ToString ("00");
	}
}
