/*
 * Exercises the data and value helpers without running a graph. plyDataObject finds its provider
 * by name, tag, type or the active object, and reads, writes and calls back through it.
 * plyInlineValue fills placeholders in text, plyMetaData holds, converts and encodes values, and
 * the byte and reflection utilities convert and look up members. Providers are placed in the
 * shared scene, and some checks read the text that Scene.Log returns.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Xunit;
using T = cyveTra.plyDataObject.TargetObjectType;

namespace cyveTra.Tests
{
	/// <summary>
	/// Found only by its type in the data object test.
	/// </summary>
	public class TypedProvider : TestProvider
	{
	}

	/// <summary>
	/// A target for the reflection helpers.
	/// </summary>
	public class Holder
	{
		/// <summary>
		/// Static, so the value ExecuteStatic leaves here stays between tests; the check reads it
		/// straight after the call.
		/// </summary>
		public static string lastStatic;
		public static void Remember(string arg) { lastStatic = arg; }
		/// <summary>
		/// A public field that GetPublicFieldsAndProperties has to list for the member checks
		/// below.
		/// </summary>
		public int count = 1;
	}

	public class DataTests
	{
		[Fact]
		public void DataObjectGetsSetsAndCallsBackThroughEachLookup()
		{
			TestProvider byName = Scene.Provider("named");
			TestProvider byTag = Scene.Provider("tagged");
			byTag.gameObject.tag = "DataTag";
			TestProvider byType = Scene.Make("typed").AddComponent<TypedProvider>();
			byType.values["n"] = 3;
			TestProvider active = Scene.Provider("active");
			// activeGO is static, so the Active case uses whatever object was set last; it is set
			// just before the cases run.
			plyDataObject.activeGO = active.gameObject;

			var cases = new List<(plyDataObject, TestProvider)> {
				(Scene.Value(T.Name, byName.gameObject.name, "TestProvider", "n"), byName),
				(Scene.Value(T.Tag, "DataTag", "TestProvider", "n"), byTag),
				(Scene.Value(T.Type, "TypedProvider", "TypedProvider", "n"), byType),
				(Scene.Value(T.Active, "", "TestProvider", "n"), active),
			};
			foreach ((plyDataObject data, TestProvider provider) in cases)
			{
				Assert.Equal(3, data.GetValue());
				data.SetValue(8);
				Assert.Equal(8, provider.values["n"]);
				// Callback puts the data object's own nfo first and the extra entries after it, so
				// the provider gets n, a, b; with null it gets only n.
				data.Callback(new string[] { "a", "b" });
				Assert.Equal(new string[] { "n", "a", "b" }, provider.lastCallback);
				data.Callback(null);
				Assert.Equal(new string[] { "n" }, provider.lastCallback);
			}
		}

		[Fact]
		public void DataObjectResolvesNothingWithoutProviderOrTarget()
		{
			TestProvider p = Scene.Provider("plain");
			plyDataObject unnamed = Scene.ValueOf(p, "n");
			// With no provider name GetValue gives null. The None lookup also gives null, even
			// though its name matches an object in the scene.
			unnamed.dataProviderName = "";
			Assert.Null(unnamed.GetValue());
			Assert.Null(Scene.Value(T.None, p.gameObject.name, "TestProvider", "n").GetValue());

			// A missing object and a component type that is not a data provider both give null and
			// log the reason.
			string log = Scene.Log(() => Assert.Null(Scene.Value(T.Name, "nobody", "TestProvider", "n").GetValue()));
			Assert.Contains("Could not find object", log);
			log = Scene.Log(() => Assert.Null(Scene.Value(T.Name, p.gameObject.name, "Missing", "n").GetValue()));
			Assert.Contains("does not implement plyDataProviderInterface", log);
		}

		[Fact]
		public void ParseTextReplacesPlaceholders()
		{
			TestProvider p = Scene.Provider("inline");
			p.values["who"] = "Ada";
			p.values["what"] = "a key";
			// The name "{who }" still matches {who} in the text, so braces and spaces around a
			// stored name do not stop the match.
			plyInlineValue who = new plyInlineValue { name = "{who }", valueDataProvider = Scene.ValueOf(p, "who") };
			plyInlineValue what = new plyInlineValue { name = "what", valueDataProvider = Scene.ValueOf(p, "what") };
			var values = new List<plyInlineValue> { who, what };

			Assert.Equal("Ada has found a key", plyInlineValue.ParseText("{who} has found {what}", values));
			// A placeholder with no matching value becomes -error-, and the rest of the text is
			// still filled.
			Assert.Equal("Ada lost -error-", plyInlineValue.ParseText("{who} lost {gold}", values));
			// A space inside the first braces stops all parsing.
			Assert.Equal("{a b} {who}", plyInlineValue.ParseText("{a b} {who}", values));
			// Null text gives an empty string rather than null.
			Assert.Equal("", plyInlineValue.ParseText(null, values));
		}

		[Fact]
		public void MetaDataHoldsEachTypeAndConverts()
		{
			plyMetaData md = new plyMetaData();
			// Each value is set, read back and read from a Copy. The loop leaves md holding the
			// Vector3 (1, 2, 3) that the next checks use.
			object[] values = { true, 4, 1.5f, "text", new Rect(1, 2, 3, 4), Color.black, new Vector2(1, 2), new Vector3(1, 2, 3) };
			foreach (object v in values)
			{
				md.SetValue(v);
				Assert.Equal(v, md.GetValue());
				Assert.Equal(v, md.Copy().GetValue());
			}
			Assert.Equal("(1, 2, 3)", md.ToString());
			// From that Vector3, a Vector2 keeps x and y, and a Color takes the three components
			// with alpha 1; no int can be had from it.
			Assert.True(md.TryGetVector2(out Vector2 v2) && v2 == new Vector2(1, 2));
			Assert.True(md.TryGetColor(out Color c) && c == new Color(1, 2, 3, 1));
			Assert.False(md.TryGetInt(out int _));

			GameObject go = Scene.Make("meta");
			// A GameObject is stored as the GameObject type and a component as UnityObject. Each
			// can still be read as the other kind: the component yields its owner, and its
			// ToString gives the owner's name.
			md.SetValue(go);
			Assert.Equal(plyMetaData.DataType.GameObject, md.dataType);
			Assert.True(md.TryGetUnityObject(out UnityEngine.Object uo) && uo == go);
			md.SetValue(go.AddComponent<TestProvider>());
			Assert.Equal(plyMetaData.DataType.UnityObject, md.dataType);
			Assert.True(md.TryGetGameObject(out GameObject owner) && owner == go);
			Assert.Equal(go.name, md.ToString());

			// -2.7 becomes -2, so the float is truncated toward zero, and -2.7 reads as true. "12"
			// parses as a float but not as a bool.
			md.SetValue(-2.7f);
			Assert.True(md.TryGetInt(out int i) && i == -2);
			Assert.True(md.TryGetBool(out bool b) && b);
			md.SetValue("12");
			Assert.True(md.TryGetFloat(out float f) && f == 12f);
			Assert.False(md.TryGetBool(out b));

			// An unsupported value changes nothing.
			Scene.Log(() => md.SetValue(2.0));
			Assert.Equal("12", md.GetValue());

			// ResetToType switches the type to Color and gives white, not a conversion of the held
			// string.
			md.ResetToType(plyMetaData.DataType.Color);
			Assert.Equal(Color.white, md.GetValue());
		}

		[Fact]
		public void MetaDataEncodesAndDecodes()
		{
			object[] values = { false, 42, 0.25f, "hi there", new Rect(1, 2, 3, 4), new Color(0.5f, 0, 1, 1), new Vector2(5, 6), new Vector3(7, 8, 9) };
			foreach (object v in values)
			{
				plyMetaData md = new plyMetaData { name = "speed" };
				md.SetValue(v);
				// Encode and Decode round-trip both the value and the name for every type in the
				// list.
				plyMetaData back = plyMetaData.Decode(plyMetaData.Encode(md));
				Assert.Equal("speed", back.name);
				Assert.Equal(v, back.GetValue());
			}

			plyMetaData go = new plyMetaData();
			go.SetValue(Scene.Make("encode"));
			// A GameObject has no encoding, so Encode gives null. Empty input decodes to null, and
			// a malformed string also gives null and logs that it can't decode.
			Assert.Null(plyMetaData.Encode(go));
			Assert.Null(plyMetaData.Decode(""));
			string log = Scene.Log(() => Assert.Null(plyMetaData.Decode("speed\u001F2")));
			Assert.Contains("can't decode", log);
		}

		[Fact]
		public void ConversionUtilRoundTrips()
		{
			// Each GetBytes result is read back by the matching To method; a null string comes
			// back as an empty one.
			Assert.True(plyConversionUtil.ToBool(plyConversionUtil.GetBytes(true)));
			Assert.Equal('z', plyConversionUtil.ToChar(plyConversionUtil.GetBytes('z')));
			Assert.Equal((byte)200, plyConversionUtil.ToByte(plyConversionUtil.GetBytes((byte)200)));
			Assert.Equal(-123456, plyConversionUtil.ToInt(plyConversionUtil.GetBytes(-123456)));
			Assert.Equal(3.25f, plyConversionUtil.ToFloat(plyConversionUtil.GetBytes(3.25f)));
			Assert.Equal("héllo", plyConversionUtil.ToString(plyConversionUtil.GetBytes("héllo")));
			Assert.Equal("", plyConversionUtil.ToString(plyConversionUtil.GetBytes((string)null)));
			Assert.Equal(new Rect(1, 2, 3, 4), plyConversionUtil.ToRect(plyConversionUtil.GetBytes(new Rect(1, 2, 3, 4))));
			Assert.Equal(new Color(1, 0, 0.5f, 1), plyConversionUtil.ToColor(plyConversionUtil.GetBytes(new Color(1, 0, 0.5f, 1))));
			Assert.Equal(new Vector2(1, 2), plyConversionUtil.ToVector2(plyConversionUtil.GetBytes(new Vector2(1, 2))));
			Assert.Equal(new Vector3(1, 2, 3), plyConversionUtil.ToVector3(plyConversionUtil.GetBytes(new Vector3(1, 2, 3))));
			Assert.Equal(new Vector4(1, 2, 3, 4), plyConversionUtil.ToVector4(plyConversionUtil.GetBytes(new Vector4(1, 2, 3, 4))));
		}

		[Fact]
		public void ReflectionUtilFindsCallsAndConverts()
		{
			// FindType accepts short names for engine and project types and the full name of a
			// test type; it gives null for an unknown or null name.
			Assert.Equal(typeof(GameObject), plyReflectionUtil.FindType("GameObject"));
			Assert.Equal(typeof(plyGraphManager), plyReflectionUtil.FindType("plyGraphManager"));
			Assert.Equal(typeof(DataTests), plyReflectionUtil.FindType("cyveTra.Tests.DataTests"));
			Assert.Null(plyReflectionUtil.FindType("NoSuchType"));
			Assert.Null(plyReflectionUtil.FindType(null));

			// ExecuteStatic finds a public static method by name and passes it the argument; a
			// name with no such method is logged.
			plyReflectionUtil.ExecuteStatic(typeof(Holder), "Remember", "called");
			Assert.Equal("called", Holder.lastStatic);
			string log = Scene.Log(() => plyReflectionUtil.ExecuteStatic(typeof(Holder), "Missing", "x"));
			Assert.Contains("Could not find public static method [Missing]", log);

			Holder holder = new Holder();
			// The member found by name can be written and read back through the helpers.
			// GetFieldValue reads the same field by name and gives null for a name the type lacks.
			var member = plyReflectionUtil.GetPublicFieldsAndProperties(typeof(Holder)).Find(m => m.Name == "count");
			Assert.True(plyReflectionUtil.CanSetValue(member));
			Assert.Equal(typeof(int), plyReflectionUtil.GetMemberType(member));
			plyReflectionUtil.SetMemberValue(member, holder, 5);
			Assert.Equal(5, plyReflectionUtil.GetMemberValue(member, holder));
			Assert.Equal(5, plyReflectionUtil.GetFieldValue(holder, "count"));
			Assert.Null(plyReflectionUtil.GetFieldValue(holder, "nothing"));

			// TryCompareTo takes B as A's type: 5 as a bool is true, 3.9 as an int is 3, "3"
			// parses to a float above 2, and 65 as a char is 'A'. "one" cannot become an int, so
			// that comparison fails.
			Assert.True(plyReflectionUtil.TryCompareTo(true, 5, out bool eq) && eq);
			Assert.True(plyReflectionUtil.TryCompareTo(3, 3.9f, out eq) && eq);
			Assert.True(plyReflectionUtil.TryCompareTo(2f, "3", out int order) && order < 0);
			Assert.True(plyReflectionUtil.TryCompareTo('A', 65, out eq) && eq);
			Assert.False(plyReflectionUtil.TryCompareTo(1, "one", out eq));

			// A Rect gives a Vector3 of x, y and width. A Vector3 gives a Color with alpha 0 here,
			// unlike plyMetaData's TryGetColor above, which gave alpha 1.
			Assert.True(plyReflectionUtil.TryGetInt(2.7f, out int i) && i == 2);
			Assert.True(plyReflectionUtil.TryGetBool("True", out bool b) && b);
			Assert.False(plyReflectionUtil.TryGetFloat("x", out float _));
			Assert.True(plyReflectionUtil.TryGetVector3(new Rect(1, 2, 3, 4), out Vector3 v3) && v3 == new Vector3(1, 2, 3));
			Assert.True(plyReflectionUtil.TryGetColor(new Vector3(1, 1, 1), out Color c) && c == new Color(1, 1, 1, 0));
			Assert.False(plyReflectionUtil.TryGetRect("r", out Rect _));
		}
	}
}
