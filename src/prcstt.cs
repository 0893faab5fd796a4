using System.Collections.Generic;

/// <summary>
/// Car prices in drift points by car ID, as integer strings; the starter car is free.
/// </summary>
public class prcstt {

	static Dictionary<string, string> prices = new Dictionary<string, string> {
		{ "bmw", "0" },
		{ "coupe", "25000" }
	};

	public static string getCarPrice(string carID){
		return prices [carID];
	}
}
