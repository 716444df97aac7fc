using UnityEngine;
using System;
using System.Collections.Generic;

namespace cyveTra
{
    /// <summary>
    /// The main entry point for all language support functionality.
    /// </summary>
	public class Languages
	{
		/// Private instance of the Languages object.
		private static Languages _instance;
        
        /// <summary>
        /// The Singleton instance.
        /// </summary>
        public static Languages Instance 
        {
			get{
				// The instance is created on first access, which loads assets through Resources at
				// that moment.
				if(_instance == null) Init();
				return _instance;
			}
		}

        /// <summary>
        /// Force initialize the _instance member.
        /// </summary>
		private static void Init()
		{
			_instance = new Languages();
			// Can be null, if not setup.
			_instance.langAsset = Resources.Load<LanguagesAsset>("languages");
				
			// Passing null selects the default strings asset and notifies any listeners, which are
			// always empty at this point.
			_instance.SetActiveLanguage(null);
		}

        /// <summary>
        ///  Register a callback to be notified of a language change.
        /// </summary>
        /// <param name="callback">The method to be notified.</param>
        public void RegisterLanguageChangeListener(BasicCallback callback)
        {
            // A duplicate registration is ignored, so each callback runs once per language change.
            if(false == languageChangeListeners.Contains(callback))
                languageChangeListeners.Add(callback);
        }

        /// <summary>
        /// The current language asset.
        /// </summary>
		LanguagesAsset langAsset;
        
        /// <summary>
        /// The current strings asset binded to that language.
        /// </summary>
        StringsAsset stringsAsset;

        /// <summary>
        /// True, while the default language is the active one.
        /// </summary>
        bool activeLanguageIsDefault;
        
        /// <summary>
        /// The registered objects that want to be notified of a language change.
        /// </summary>
        List<BasicCallback> languageChangeListeners = new List<BasicCallback>();

        /// <summary>
        /// Activate a language.
        /// </summary>
        /// <param name="language">A supported language! Use DefinedLanguages to find the supported languages.</param>
        /// <returns></returns>
		public bool SetActiveLanguage(string language)
		{
			bool res = true;
							
			// "default" in any letter case is treated as no language and selects the root
			// "strings" asset.
			if(!string.IsNullOrEmpty(language) && language.ToLower().Equals("default"))
			{
				language = null;
			}

			activeLanguageIsDefault = string.IsNullOrEmpty(language);
			if(activeLanguageIsDefault)
			{
				// Reset the strings file, so we are back to default.
				stringsAsset = Resources.Load<StringsAsset>("strings");
				if(stringsAsset == null)
				{
					res = false;
					Debug.LogError("Failed to load asset for language : [Default]");
				}
			}
			else
			{
				// Per-language strings are loaded from a folder named after the language, for
				// example "fr/strings".
				stringsAsset = Resources.Load<StringsAsset>(language + "/strings");
				if(stringsAsset == null)
				{
					res = false;
					Debug.LogError("Failed to load asset for Language: [" + language + "]");
				}
			}
						
			// Listeners run even when loading failed, so they see a null strings asset and
			// GetString returns "".
			for(int i = 0; i < languageChangeListeners.Count;++i)
			{
				if(languageChangeListeners[i] != null)
				{
					languageChangeListeners[i]();
				}
			}
						
			return res;
		}

        /// <summary>
        /// True, if the default language is active.
        /// </summary>
		public bool ActiveLanguageIsDefault
		{
			get
			{
				// This is true when no language was set, even if the default asset failed to load.
				return activeLanguageIsDefault;
			}
		}
				
        /// <summary>
        /// True, if the application has one or more languages defined.
        /// </summary>
		public bool HasLanguagesDefined
		{
			get
			{
				if(langAsset == null) return false;
				return langAsset.languages.Count > 0;
			}
		}

        /// <summary>
        /// Get a list of defined and supported languages.
        /// </summary>
		public List<string> DefinedLanguages
		{
			get
			{
				// This throws when no languages asset was loaded; check HasLanguagesDefined first.
				return langAsset.languages;
			}
		}

	    /// <summary>
	    /// A string of the active language, in the language chosen.
	    /// </summary>
	    /// <param name="stringId">String identity.</param>
	    /// <returns></returns>
	    public string GetString(int stringId)
	    {
		    // Ids start at 1, so zero or negative ids mean no string.
		    if (stringId <= 0) return "";
		    if (stringsAsset == null) return "";

		    // This is a linear search and the first match wins.
		    for (int j = 0; j < stringsAsset.strings.Count; j++)
		    {
			    if (stringsAsset.strings[j].id == stringId)
			    {
				    return stringsAsset.strings[j].str;
			    }
		    }
		    return "";
	    }
                	    			
	}
}
