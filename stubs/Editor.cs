// A stand-in for the Unity editor, not the editor: the drawer types that the project calls. Nothing is
// drawn here; MaskField writes what it would show to the console.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// The label of a field in the inspector.
	/// </summary>
	public class GUIContent
	{
		public string text;

		public GUIContent(string text)
		{
			this.text = text;
		}
	}
}

namespace UnityEditor
{
	using UnityEngine;

	/// <summary>
	/// Names the attribute whose fields a PropertyDrawer draws.
	/// </summary>
	[AttributeUsage(AttributeTargets.Class)]
	public class CustomPropertyDrawerAttribute : Attribute
	{
		public Type type;

		public CustomPropertyDrawerAttribute(Type type)
		{
			this.type = type;
		}
	}

	/// <summary>
	/// A saved field as the inspector edits it.
	/// </summary>
	public class SerializedProperty
	{
		public int intValue;
		public string[] enumNames = new string[0];
	}

	/// <summary>
	/// Draws the fields marked with one attribute; the editor sets attribute before OnGUI.
	/// </summary>
	public abstract class PropertyDrawer
	{
		public PropertyAttribute attribute { get; set; }

		public virtual void OnGUI(Rect position, SerializedProperty property, GUIContent label)
		{
		}
	}

	/// <summary>
	/// The editor's field controls.
	/// </summary>
	public static class EditorGUI
	{
		/// <summary>
		/// Writes the label and the names whose bits are set in mask, and returns mask as it is, since
		/// nobody clicks here.
		/// </summary>
		public static int MaskField(Rect position, string label, int mask, string[] displayedOptions)
		{
			List<string> set = new List<string>();
			for (int i = 0; i < displayedOptions.Length; i++)
			{
				if ((mask & (1 << i)) != 0) set.Add(displayedOptions[i]);
			}
			Console.WriteLine(label + ": " + string.Join(", ", set));
			return mask;
		}
	}
}
