/*
 * Start node for a graph, placed at a fixed rect when added; Enter returns -3 without outgoing
 * links, else 0.
 */
using UnityEngine;


namespace cyveTra {
	public class plyNode_Start : plyNode {

		#region Abstract implementations
		public override string PrettyName() { return "Start"; }

		public override void OnAddedToGraph() {
			base.OnAddedToGraph();
			this.__rect = new Rect(50, 100, 50, 40);
		}
		#endregion
		
		public override int Enter() {
			if (outLinks.Length < 1) { return -3; }
			return 0;
		}
	}
}
