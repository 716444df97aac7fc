using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

// The tests share the scene, Time and Languages.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace cyveTra.Tests
{
	/// <summary>
	/// A data provider whose values are named by nfo[0]; it keeps the nfo of the last callback.
	/// </summary>
	public class TestProvider : MonoBehaviour, plyDataProviderInterface
	{
		public Dictionary<string, object> values = new Dictionary<string, object>();
		public string[] lastCallback;

		public object DataProvider_GetValue(string[] nfo) { return values.TryGetValue(nfo[0], out object v) ? v : null; }
		public void DataProvider_SetValue(string[] nfo, object value) { values[nfo[0]] = value; }
		public void DataProvider_Callback(string[] nfo) { lastCallback = nfo; }
	}

	/// <summary>
	/// Makes scene objects with names no other test uses, and reads what the code logs.
	/// </summary>
	public static class Scene
	{
		static int made;

		public static GameObject Make(string prefix)
		{
			return new GameObject(prefix + (++made));
		}

		public static TestProvider Provider(string prefix)
		{
			TestProvider p = Make(prefix).AddComponent<TestProvider>();
			p.values["n"] = 3;
			return p;
		}

		public static plyDataObject Value(plyDataObject.TargetObjectType type, string data, string component, params string[] nfo)
		{
			plyDataObject d = new plyDataObject();
			d.dataProviderName = "test";
			d.targetObjType = type;
			d.targetObjTypeData = data;
			d.componentName = component;
			d.nfo = nfo;
			return d;
		}

		public static plyDataObject ValueOf(TestProvider p, string nfo)
		{
			return Value(plyDataObject.TargetObjectType.Name, p.gameObject.name, "TestProvider", nfo);
		}

		public static string Log(Action action)
		{
			TextWriter old = Console.Out;
			StringWriter log = new StringWriter();
			Console.SetOut(log);
			try { action(); }
			finally { Console.SetOut(old); }
			return log.ToString();
		}
	}
}
