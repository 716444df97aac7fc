using UnityEngine;
using System;
using System.Collections.Generic;

namespace cyveTra
{
	/// <summary>
	/// The master asset that defines all supported languages.
	/// </summary>
	[System.Serializable]
	public class LanguagesAsset : ScriptableObject
	{
		
		[HideInInspector]
		public List<string> languages = new List<string>(); // The list of languages, one per slot.
		[HideInInspector]
		public int nextStringId = 1; // This way each string in the game gets a unique ID. The id is unique per master LanguageAsset.
		
		
		/// <summary>
		/// Generate the next string id for this asset file.
		/// </summary>
		/// <returns>The string identity.</returns>
		/// <param name="currentId">Current identity. if > 0 it will be returned. This can be used to merge language assets with other language assets.</param>
		public int GetStringId(int currentId)
		{
			// A positive id is kept as is, so assets merged from elsewhere keep their ids.
			if(currentId > 0) return currentId;
			
			// The nextStringId increments its value here.
			return nextStringId++;	
		}
		
	}


    /// <summary>
    /// Stores a single id and a language specific string which has the same id
    /// across other languages.
    /// </summary>
	[System.Serializable]
	public class LanguageString
	{
		/// <summary>
		/// This is the same id the master asset handed out through GetStringId.
		/// </summary>
		public int id; // The id that any string across languages with the same id will appear here.
		public string str = ""; // The string to display in the UI.
	}
	

}
