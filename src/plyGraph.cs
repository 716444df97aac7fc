using System.Collections.Generic;

namespace cyveTra
{
	/// <summary>
	/// A graph of nodes, run from its Start node along the outlinks, one step each frame.
	/// </summary>
	[System.Serializable]
	public class plyGraph
	{
		/// <summary>
		/// The nodes of this graph; outLinkIds name their targets by id.
		/// </summary>
		public List<plyNode> nodes = new List<plyNode>();

		/// <summary>
		/// The manager that woke this graph, set in Awake.
		/// </summary>
		public plyGraphManager owningGraphManager { get; private set; }

		/// <summary>
		/// The node being run; null once the run has ended.
		/// </summary>
		private plyNode current;

		/// <summary>
		/// False until the current node has been entered.
		/// </summary>
		private bool entered;

		/// <summary>
		/// Adds a node with the next free id.
		/// </summary>
		public void AddNode(plyNode n)
		{
			int nextId = 0;
			foreach (plyNode node in nodes)
			{
				if (node.id >= nextId) nextId = node.id + 1;
			}
			n.id = nextId;
			nodes.Add(n);
			n.OnAddedToGraph();
		}

		/// <summary>
		/// Links the nodes by their outLinkIds, wakes them and makes the Start node current.
		/// </summary>
		public void Awake(plyGraphManager manager)
		{
			owningGraphManager = manager;
			foreach (plyNode node in nodes)
			{
				node.outLinks = new plyNode[node.outLinkIds.Length];
				for (int k = 0; k < node.outLinkIds.Length; k++)
				{
					int linkId = node.outLinkIds[k];
					// -1 or an id that no node has leaves the link empty.
					node.outLinks[k] = linkId < 0 ? null : nodes.Find(n => n.id == linkId);
				}
			}
			foreach (plyNode node in nodes)
			{
				node.Awake(this);
			}
			Languages.Instance.RegisterLanguageChangeListener(UpdateStrings);
			UpdateStrings();
			current = nodes.Find(n => n is plyNode_Start);
			entered = false;
		}

		/// <summary>
		/// Lets every node refresh its strings when the graph wakes and after a language change.
		/// </summary>
		private void UpdateStrings()
		{
			foreach (plyNode node in nodes)
			{
				node.UpdateStrings();
			}
		}

		/// <summary>
		/// Called once a frame: enters or updates the current node and follows the outlinks it picks.
		/// </summary>
		public void Update()
		{
			if (current == null) return;
			int code = entered ? current.Update() : current.Enter();
			entered = true;

			// A code of 0 or more picks an outlink, whose node is entered in this same frame.
			while (code >= 0)
			{
				current = code < current.outLinks.Length ? current.outLinks[code] : null;
				if (current == null) return;
				code = current.Enter();
			}

			// Continue and WaitingForData keep the node for the next frame.
			if (code == (int)plyNode.ReturnCode.Stop) current = null;
		}
	}
}
