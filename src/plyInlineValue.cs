using System;
using UnityEngine;
using System.Collections.Generic;
using cyveTra;

namespace cyveTra
{	
    /// <summary>
    /// A class to store strings "names" of StringReplacements
    /// This class is used by several classes to allow support
    /// for string substitution.
    /// So, you can do things like have strings that have the format
    ///
    /// {playerName} has found {reward}
    ///
    /// And use this class to subsitute "playerName" and "reward"
    /// with values provided by the objects implementing plyDataProviderInterface.
    /// </summary>
    [Serializable]
    public class plyInlineValue
    {
		/// <summary>
		/// Name of the value field.
		///
		/// The Name set for this field will be the name that is checked in a string (inside { and } brackets).
		/// So, just make sure the name you define here, does not contain whitespace characters.
		/// </summary>
		/// <value>The name.</value>
		public string name
		{
			get { return _name; }
			// Braces and spaces are stripped so a stored name can always match the text between a
			// brace pair in ParseText, which stops at the first space.
			set {	_name = value;
					// Just being safe by removing spaces and braces.
					_name = _name.Replace(" ", "").Replace("{","").Replace("}",""); }
		}
		[SerializeField] private string _name;
		
		
		
		/// <summary>
		/// The data provider object.
		/// This is the method used to actively get the value the field will be named after.
		/// </summary>
        public plyDataObject valueDataProvider = new plyDataObject();

	    /// <summary>
	    /// This method is used to convert inline value strings into a string that has the values their placeholders represent.
	    /// </summary>
	    /// <param name="text">The string we want to inject values into.</param>
	    /// <param name="inlineValues">A list of inline values we want to use to place into the injection points in the provided string.</param>
	    /// <returns></returns>
	    public static string ParseText(string text, List<plyInlineValue> inlineValues)
	    {
		    // Null or empty input yields an empty string, never null.
		    if( string.IsNullOrEmpty( text ) )
				return "";
					
			// These values define where an inline value string starts and ends.
			int startPos = 0; 
			int endPos = 0;
			string valName = "";
			
			// Each pass replaces the first {name} pair and rescans from the start, so a value that
			// itself contains a {name} is expanded too. A value that expands to its own
			// placeholder loops forever.
			while (true)
			{
				// Find the start of the next inline string.
				startPos = text.IndexOf("{", startPos);
				
				// If start was found.
				if (startPos >= 0)
				{
					// Find the end.
					endPos = text.IndexOf("}", startPos);
					// If end is valid
					if (endPos > startPos)
					{
						// A space inside the braces means this is not an inline value, so stop parsing.
						int tempCheckColor = text.IndexOf(" ", startPos);
						// A space between the first '{' and its '}' ends all parsing, so any later
						// placeholders stay as literal text.
						if (tempCheckColor >= 0 && tempCheckColor < endPos)
						{
							break;
						}
						
						// Here we know we want to try and replace whatever the string
						// within the inline value braces equals to.
						
						// The value name to retrieve
						valName = text.Substring(startPos+1, endPos - (startPos + 1));
						
						// We found the {stringName} pair, so we try to replace it.
						text = text.Substring(0,startPos) + GetValueFrom(valName, inlineValues) + text.Substring(endPos + 1);
					}
					else
					{
						// Could not find closing brace, so stop inline parsing.
						break;
					}
				}
				else
				{
					// No more inline values.
					break;
				}
				// Scanning restarts at zero because the replacement changed the text length, so
				// the old positions no longer hold.
				startPos = 0;
			}
			
			return text;
	    }

	    /// <summary>
	    /// Helper method to locate and return values.
	    /// </summary>
	    /// <param name="name">String to attempt to locate value for.</param>
	    /// <param name="inlineValues">List of plyInlineValues to search.</param>
	    /// <returns></returns>
	    private static string GetValueFrom(string name, List<plyInlineValue> inlineValues)
	    {
		    for (int i = 0; i < inlineValues.Count; i++)
		    {
				// The first entry with a matching name wins. Duplicate names after it are never
				// used.
				if (inlineValues[i].name.Equals(name))
			    {
					// A provider value that is not a string becomes null here, and the placeholder
					// is replaced with nothing.
					return (inlineValues[i].valueDataProvider.GetValue() as string);
			    }
		    }
		    // Safe fall back.
		    Debug.LogError("Inline Value named [" + name + "] was not found in the list of defined inline value sources.");
		    // A missing name is replaced by this marker so the text still renders and the gap
		    // stays visible.
		    return "-error-";
	    }

       
    }
}
