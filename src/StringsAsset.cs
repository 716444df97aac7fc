/*
 * Stores one language's list of id-tagged strings as a loadable Unity asset.
 */
using UnityEngine;
using System.Collections.Generic;

namespace cyveTra
{
	[System.Serializable]
	public class StringsAsset : ScriptableObject
	{
		[HideInInspector]
		public List<LanguageString> strings = new List<LanguageString>();
	}
}
