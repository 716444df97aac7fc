/*
 * Runs graphs through plyGraphManager as the engine would: a Start message wakes them and each
 * Update message is one frame. The tests check which nodes are entered and updated, what the
 * Debug, Condition, Message, SetValue and Wait nodes do, how metadata and CopyTo behave, and that
 * a language change reaches the nodes. ScriptNode returns whatever codes a test chooses, so the
 * graph's run rules can be driven directly. Chain must build and link a graph before Start wakes
 * it, and Frames advances it.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

namespace cyveTra.Tests
{
	/// <summary>
	/// A node that returns the codes it is given and counts its calls.
	/// </summary>
	public class ScriptNode : plyNode
	{
		/// <summary>
		/// Continue by default, so an entered node stays current and is updated on later frames
		/// until a test changes the codes.
		/// </summary>
		public int enterCode = (int)ReturnCode.Continue;
		public int updateCode = (int)ReturnCode.Continue;
		public int entered, updated, stringsUpdated;

		public override int Enter() { entered++; return enterCode; }
		public override int Update() { updated++; return updateCode; }
		public override void UpdateStrings() { stringsUpdated++; }
	}

	/// <summary>
	/// Keeps the arguments of the messages it gets.
	/// </summary>
	public class Receiver : MonoBehaviour
	{
		public List<object> heard = new List<object>();
		/// <summary>
		/// Private; the stub's SendMessage also finds non-public methods, so the message node can
		/// reach it.
		/// </summary>
		void Hear(object arg) { heard.Add(arg); }
	}

	public class GraphTests
	{
		/// <summary>
		/// A graph whose nodes, from Start on, each link outlink 0 to the next.
		/// </summary>
		static plyGraph Chain(params plyNode[] nodes)
		{
			plyGraph graph = new plyGraph();
			foreach (plyNode n in nodes) graph.AddNode(n);
			// AddNode gives ids as nodes are added, so the links can only be set once every node
			// has its id.
			for (int i = 0; i + 1 < nodes.Length; i++) nodes[i].outLinkIds[0] = nodes[i + 1].id;
			return graph;
		}

		/// <summary>
		/// Puts the graph on a manager and starts it as the engine does.
		/// </summary>
		static GameObject Start(plyGraph graph)
		{
			GameObject go = Scene.Make("manager");
			go.AddComponent<plyGraphManager>().graphs.Add(graph);
			// The manager's Start wakes the graph, which resolves outLinkIds into links. Ids
			// changed after this are never seen.
			go.SendMessage("Start", null);
			return go;
		}

		static void Frames(GameObject manager, int count)
		{
			for (int i = 0; i < count; i++) manager.SendMessage("Update", null);
		}

		[Fact]
		public void RunFollowsLinksUntilTheEnd()
		{
			TestProvider p = Scene.Provider("debugged");
			plyNode_Dbg one = new plyNode_Dbg { msgLabel = "one " };
			plyNode_Dbg two = new plyNode_Dbg { msgLabel = "two", val = Scene.ValueOf(p, "n") };
			GameObject manager = Start(Chain(new plyNode_Start(), one, two));
			// Three frames print each Debug label once, the second followed by the provider's
			// value of n, and nothing more is printed once the chain ends.
			Assert.Equal("one \ntwo3\n", Scene.Log(() => Frames(manager, 3)).Replace("\r", ""));

			// Start with nothing linked stops.
			ScriptNode unlinked = new ScriptNode();
			plyGraph alone = Chain(new plyNode_Start());
			alone.AddNode(unlinked);
			Frames(Start(alone), 2);
			// The ScriptNode is in the graph, but no link reaches it, so it is never entered.
			Assert.Equal(0, unlinked.entered);
		}

		[Fact]
		public void ConditionPicksTrueOrFalseOutlink()
		{
			foreach (int n in new[] { 6, 2 })
			{
				TestProvider p = Scene.Provider("conditioned");
				p.values["n"] = n;
				plyCondition atLeastFive = new plyCondition { aVar = Scene.ValueOf(p, "n"), bType = 0, op = 5 };
				atLeastFive.bVal.SetValue(5);
				plyNode_Cond cond = new plyNode_Cond { conditions = new[] { atLeastFive } };
				ScriptNode yes = new ScriptNode(), no = new ScriptNode();
				plyGraph graph = Chain(new plyNode_Start(), cond, yes);
				graph.AddNode(no);
				cond.outLinkIds[1] = no.id;
				// One frame is enough: Start and the condition both pick an outlink on Enter, and
				// the graph enters the linked node in the same frame. With 6 yes is expected, with
				// 2 no, so outlink 1 is the false branch.
				Frames(Start(graph), 1);
				Assert.Equal(n >= 5 ? 1 : 0, yes.entered);
				Assert.Equal(n >= 5 ? 0 : 1, no.entered);
			}
		}

		[Fact]
		public void MessageReachesSelfAndNamedTarget()
		{
			TestProvider p = Scene.Provider("sender");
			Receiver target = Scene.Make("receiver").AddComponent<Receiver>();
			plyNode_Msg toSelf = new plyNode_Msg { targetObjType = plyNode_Msg.TargetObjectType.Self, methodName = "Hear" };
			plyNode_Msg toNamed = new plyNode_Msg { targetObjType = plyNode_Msg.TargetObjectType.Name, targetObjTypeData = target.gameObject.name, methodName = "Hear", val = Scene.ValueOf(p, "n") };
			plyNode_Msg toNobody = new plyNode_Msg { targetObjType = plyNode_Msg.TargetObjectType.Name, targetObjTypeData = "nobody", methodName = "Hear" };
			ScriptNode after = new ScriptNode();
			GameObject manager = Scene.Make("self");
			Receiver self = manager.AddComponent<Receiver>();
			manager.AddComponent<plyGraphManager>().graphs.Add(Chain(new plyNode_Start(), toSelf, toNamed, toNobody, after));
			manager.SendMessage("Start", null);
			string log = Scene.Log(() => Frames(manager, 1));

			// The self message has no val set, so its receiver hears null; the named receiver
			// hears the provider's n, which is 3.
			Assert.Equal(new object[] { null }, self.heard);
			Assert.Equal(new object[] { 3 }, target.heard);
			Assert.Contains("[Message]: Could not find object Name :: nobody", log);
			// Once the target is not found, the node behind the message is not entered in that
			// frame.
			Assert.Equal(0, after.entered);
		}

		[Fact]
		public void SetValueWritesIntoProvider()
		{
			TestProvider p = Scene.Provider("set");
			plyNode_SetVar set = new plyNode_SetVar { targetData = Scene.ValueOf(p, "n") };
			plyGraph graph = Chain(new plyNode_Start(), set);
			// Setting the value after Chain still works, since nothing is read until a frame runs.
			set.value.SetValue(9);
			Frames(Start(graph), 1);
			Assert.Equal(9, p.values["n"]);
		}

		[Fact]
		public void WaitGoesOnAfterItsTime()
		{
			ScriptNode after = new ScriptNode();
			GameObject manager = Start(Chain(new plyNode_Start(), new plyNode_Wait { waitTime = 0.5f }, after));
			// Time.deltaTime is static, so this 0.25 stays for any test that runs later.
			Time.deltaTime = 0.25f;
			Frames(manager, 2);
			Assert.Equal(0, after.entered);
			Frames(manager, 1);
			Assert.Equal(1, after.entered);
		}

		[Fact]
		public void NodeMetaDataAfterAwake()
		{
			plyMetaData hp = new plyMetaData { name = "hp" };
			hp.SetValue(5);
			ScriptNode node = new ScriptNode();
			plyGraph graph = Chain(new plyNode_Start(), node);
			node.metaData = new[] { hp };
			// Awake moves the metaData array into the node's lookup and sets the field to null, so
			// reads and writes then go through plyMetaDataInterface.
			Start(graph);
			plyMetaDataInterface md = node;

			Assert.Null(node.metaData);
			Assert.Same(hp, md.GetMetaData("hp"));
			Assert.Equal(5, md.GetMetaDataValue("hp"));
			Assert.Null(md.GetMetaDataValue("mp"));
			// Setting an existing name writes into the same plyMetaData object, and setting an
			// unknown name adds a new entry, so both lists count 2.
			md.SetMetaDataValue("hp", 6);
			md.SetMetaDataValue("mp", "full");
			Assert.Equal(6, hp.intValue);
			Assert.Equal("full", md.GetMetaDataValue("mp"));
			Assert.Equal(2, md.AllMetaData().Count);
			Assert.Equal(2, md.AllMetaDataList().Count);
		}

		[Fact]
		public void CopyToCopiesSettingsAndEmptiesLinks()
		{
			plyCondition c = new plyCondition { op = 3, combine = 1 };
			c.aVal.SetValue(2);
			plyNode_Cond cond = new plyNode_Cond { conditions = new[] { c }, comment = "check" };
			// Ids run Start 0, cond 1, ScriptNode 2, so cond's outlink 0 names a real node before
			// the copy.
			Chain(new plyNode_Start(), cond).AddNode(new ScriptNode());
			cond.outLinkIds[0] = 2;
			cond.metaData = new[] { new plyMetaData { name = "m" } };
			plyNode_Cond condCopy = new plyNode_Cond();
			cond.CopyTo(condCopy);
			Assert.Equal("check", condCopy.comment);
			Assert.NotSame(c, condCopy.conditions[0]);
			Assert.Equal(3, condCopy.conditions[0].op);
			Assert.Equal(2, condCopy.conditions[0].aVal.GetValue());
			// The copy keeps as many outlinks as the source, but every id is -1 and every resolved
			// link is null, so the copy must be linked anew.
			Assert.Equal(new[] { -1, -1 }, condCopy.outLinkIds);
			Assert.Equal(new plyNode[2], condCopy.outLinks);
			Assert.Equal("m", condCopy.metaData[0].name);

			plyNode_Msg msg = new plyNode_Msg { targetObjType = plyNode_Msg.TargetObjectType.Tag, targetObjTypeData = "Door", methodName = "Open" };
			msg.val.nfo = new[] { "name" };
			plyNode_Msg msgCopy = new plyNode_Msg();
			msg.CopyTo(msgCopy);
			Assert.Equal(plyNode_Msg.TargetObjectType.Tag, msgCopy.targetObjType);
			Assert.Equal("Door", msgCopy.targetObjTypeData);
			Assert.Equal("Open", msgCopy.methodName);
			// The message's val is copied into a new object that keeps its nfo.
			Assert.NotSame(msg.val, msgCopy.val);
			Assert.Equal(new[] { "name" }, msgCopy.val.nfo);
		}

		[Fact]
		public void NodesUpdateStringsOnLanguageChange()
		{
			ScriptNode node = new ScriptNode();
			Start(Chain(new plyNode_Start(), node));
			// Awake calls UpdateStrings once, and each of the two language switches calls it again
			// through the listener the graph registered, giving 3.
			Assert.Equal(1, node.stringsUpdated);
			Languages.Instance.SetActiveLanguage("fr");
			Languages.Instance.SetActiveLanguage("default");
			Assert.Equal(3, node.stringsUpdated);
		}

		[Fact]
		public void RunRules()
		{
			// Continue and WaitingForData keep the node; Stop ends the run.
			ScriptNode kept = new ScriptNode { updateCode = (int)plyNode.ReturnCode.WaitingForData };
			GameObject manager = Start(Chain(new plyNode_Start(), kept));
			Frames(manager, 3);
			// Frame 1 enters kept through Start, and frames 2 and 3 update it; WaitingForData
			// keeps it current as Continue does.
			Assert.Equal(1, kept.entered);
			Assert.Equal(2, kept.updated);
			kept.updateCode = (int)plyNode.ReturnCode.Stop;
			Frames(manager, 3);
			// The first of these frames returns Stop and ends the run, so the other two do not
			// update it.
			Assert.Equal(3, kept.updated);

			// An empty link, an unknown id or a code past the outlinks ends the run.
			foreach (int link in new[] { -1, 99 })
			{
				ScriptNode last = new ScriptNode { enterCode = 0 };
				plyGraph graph = Chain(new plyNode_Start(), last);
				// Set before Start, because Awake resolves the ids: -1 leaves the link null, and
				// 99 matches no node. In both cases Enter's code 0 finds no node and the run ends.
				last.outLinkIds[0] = link;
				Frames(Start(graph), 3);
				Assert.Equal(0, last.updated);
			}
			ScriptNode past = new ScriptNode { enterCode = 1 };
			ScriptNode next = new ScriptNode();
			// past returns code 1 on Enter, but Chain linked only outlink 0, so next is never
			// entered and the run ends.
			Frames(Start(Chain(new plyNode_Start(), past, next)), 3);
			Assert.Equal(0, past.updated);
			Assert.Equal(0, next.entered);
		}
	}
}
