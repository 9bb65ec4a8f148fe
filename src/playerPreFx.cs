using UnityEngine;

public class PlayerPreFX {
	/// <summary>
	/// Bools are stored as int 1 or 0.
	/// </summary>
	static public void SetBool(string name, bool booleanValue){
		PlayerPrefs.SetInt (name, booleanValue ? 1 : 0);
	}
	
	static public bool GetBool (string name){
		// Any stored value other than 1, including a missing key read as 0, gives false.
		return PlayerPrefs.GetInt (name) == 1;
	}
	
	//Gets the bool and checks if the playerpref exists first
	static public bool GetBool (string name, bool defaultValue){
		if (PlayerPrefs.HasKey (name)) {
			return GetBool(name);		
		}
		return defaultValue;
	}
	
}
