// Plays the engine's part and the game's content: it makes the scene, builds one graph that uses every
// node type, sends Start once and Update for some frames, then shows a string before and after a switch
// of language.
using System;
using UnityEngine;

namespace cyveTra.Example
{
	/// <summary>
	/// The player's values: nfo[0] picks "number" or "name".
	/// </summary>
	public class PlayerData : MonoBehaviour, plyDataProviderInterface
	{
		public int number = 3;
		public string playerName = "Ada";

		public object DataProvider_GetValue(string[] nfo)
		{
			return nfo[0] == "name" ? (object)playerName : number;
		}

		public void DataProvider_SetValue(string[] nfo, object value)
		{
			if (nfo[0] == "name") playerName = (string)value;
			else number = (int)value;
		}

		public void DataProvider_Callback(string[] nfo)
		{
			Debug.Log("Player value for " + string.Join(", ", nfo) + ": " + DataProvider_GetValue(nfo));
		}
	}

	/// <summary>
	/// Opens for whoever the message names.
	/// </summary>
	public class Door : MonoBehaviour
	{
		void Open(object who)
		{
			Console.WriteLine("The door opens for " + who);
		}
	}

	public static class Program
	{
		static plyDataObject PlayerValue(string which)
		{
			plyDataObject value = new plyDataObject();
			value.dataProviderName = "Player";
			value.targetObjType = plyDataObject.TargetObjectType.Name;
			value.targetObjTypeData = "Player";
			value.componentName = "PlayerData";
			value.nfo = new string[] { which };
			return value;
		}

		static T Add<T>(plyGraph graph, T node) where T : plyNode
		{
			graph.AddNode(node);
			return node;
		}

		public static void Main()
		{
			new GameObject("Player").AddComponent<PlayerData>();
			GameObject door = new GameObject("Door");
			door.tag = "Door";
			door.AddComponent<Door>();

			// Start -> Debug -> SetValue -> Condition -> (true) Message -> Wait -> Debug "done"
			//                                            (false) Debug
			plyGraph graph = new plyGraph();
			plyNode_Start start = Add(graph, new plyNode_Start());
			plyNode_Dbg show = Add(graph, new plyNode_Dbg());
			show.msgLabel = "Player number: ";
			show.val = PlayerValue("number");
			plyNode_SetVar set = Add(graph, new plyNode_SetVar());
			set.targetData = PlayerValue("number");
			set.value.SetValue(7);
			plyNode_Cond cond = Add(graph, new plyNode_Cond());
			plyCondition atLeastFive = new plyCondition();
			atLeastFive.aVar = PlayerValue("number");
			atLeastFive.bType = 0;
			atLeastFive.bVal.SetValue(5);
			atLeastFive.op = 5;
			cond.conditions = new plyCondition[] { atLeastFive };
			plyNode_Msg msg = Add(graph, new plyNode_Msg());
			msg.targetObjType = plyNode_Msg.TargetObjectType.Tag;
			msg.targetObjTypeData = "Door";
			msg.methodName = "Open";
			msg.val = PlayerValue("name");
			plyNode_Wait wait = Add(graph, new plyNode_Wait());
			wait.waitTime = 0.5f;
			plyNode_Dbg done = Add(graph, new plyNode_Dbg());
			done.msgLabel = "done";
			plyNode_Dbg low = Add(graph, new plyNode_Dbg());
			low.msgLabel = "The player's number is below 5";

			start.outLinkIds[0] = show.id;
			show.outLinkIds[0] = set.id;
			set.outLinkIds[0] = cond.id;
			cond.outLinkIds[0] = msg.id;
			cond.outLinkIds[1] = low.id;
			msg.outLinkIds[0] = wait.id;
			wait.outLinkIds[0] = done.id;

			GameObject logic = new GameObject("Logic");
			logic.AddComponent<plyGraphManager>().graphs.Add(graph);

			logic.SendMessage("Start", null);
			Time.deltaTime = 0.1f;
			for (int frame = 0; frame < 10; frame++)
			{
				logic.SendMessage("Update", null);
			}

			Console.WriteLine("String 1: " + Languages.Instance.GetString(1));
			Languages.Instance.SetActiveLanguage("fr");
			Console.WriteLine("String 1 in fr: " + Languages.Instance.GetString(1));
		}
	}
}
