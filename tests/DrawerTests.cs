/*
 * Finds the drawer for EnumFlagAttribute the way the editor does, by its CustomPropertyDrawer
 * attribute. It then checks the label and the set names the drawer passes to MaskField.
 */
using System;
using System.Linq;
using UnityEditor;
using UnityEngine;
using Xunit;

namespace cyveTra.Tests
{
	public class DrawerTests
	{
		[Fact]
		public void EnumFlagFieldIsDrawnAsMask()
		{
			// The editor finds the drawer by the attribute it names.
			Type drawerType = typeof(EnumFlagAttribute).Assembly.GetTypes().Single(t =>
				t.GetCustomAttributes(typeof(CustomPropertyDrawerAttribute), false).Cast<CustomPropertyDrawerAttribute>().Any(a => a.type == typeof(EnumFlagAttribute)));
			// Single above fails unless exactly one type is marked as this attribute's drawer.
			PropertyDrawer drawer = (PropertyDrawer)Activator.CreateInstance(drawerType);
			// 5 sets bits 0 and 2, so names A and C are shown.
			SerializedProperty property = new SerializedProperty { intValue = 5, enumNames = new[] { "A", "B", "C" } };

			drawer.attribute = new EnumFlagAttribute("Layers");
			// The attribute's name replaces the field's label; \r is removed so the check holds
			// with either newline.
			Assert.Equal("Layers: A, C\n", Scene.Log(() => drawer.OnGUI(new Rect(), property, new GUIContent("Mask"))).Replace("\r", ""));
			// The value stays 5 because the stub's MaskField returns the mask unchanged.
			Assert.Equal(5, property.intValue);

			drawer.attribute = new EnumFlagAttribute();
			Assert.Equal("Mask: A, C\n", Scene.Log(() => drawer.OnGUI(new Rect(), property, new GUIContent("Mask"))).Replace("\r", ""));
		}
	}
}
