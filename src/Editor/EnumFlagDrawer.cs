using UnityEngine;
using UnityEditor;

namespace cyveTra
{
	/// <summary>
	/// Draws a field marked with EnumFlagAttribute as a mask field over its enum's names.
	/// </summary>
	[CustomPropertyDrawer(typeof(EnumFlagAttribute))]
	public class EnumFlagDrawer : PropertyDrawer
	{
		public override void OnGUI(Rect position, SerializedProperty property, GUIContent label)
		{
			EnumFlagAttribute flagSettings = (EnumFlagAttribute)attribute;
			// The display name is shown when one was given, else the field's own label.
			string propName = string.IsNullOrEmpty(flagSettings.enumName) ? label.text : flagSettings.enumName;
			property.intValue = EditorGUI.MaskField(position, propName, property.intValue, property.enumNames);
		}
	}
}
