/*
 * Hands out IDs that count up from 1 and persist in PlayerPrefs, and random 8-character codes of
 * uppercase letters and digits.
 */
using UnityEngine;

public class SA_IdFactory {
	const string PP_ID_KEY = "SA_IdFactory_Key";
	private static readonly System.Random s_random = new System.Random();
	
	public static int NextId {
		get {
			
			int ID = 1;
			if(PlayerPrefs.HasKey(PP_ID_KEY)) {
				ID = 	PlayerPrefs.GetInt(PP_ID_KEY) + 1;
			} 
				
			// Every read writes back, so each access uses up one ID.
			PlayerPrefs.SetInt(PP_ID_KEY, ID);
			return ID;
		}
	
	}
	
	public static string RandomString {
		get {
			string chars = "ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789";
			var random = s_random;
			
			
			var result = new string(
			    System.Linq.Enumerable.ToArray(System.Linq.Enumerable.Select(System.Linq.Enumerable.Repeat(chars, 8), s => s[random.Next(s.Length)])));
			 
			 return result;
		}
	}
}
