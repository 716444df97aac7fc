using System.Collections.Generic;
using UnityEngine;

namespace cyveTra
{
	/// <summary>
	/// The component that the engine calls: it wakes its graphs on Start and runs them each frame.
	/// </summary>
	public class plyGraphManager : MonoBehaviour
	{
		public List<plyGraph> graphs = new List<plyGraph>();

		void Start()
		{
			foreach (plyGraph graph in graphs)
			{
				graph.Awake(this);
			}
		}

		void Update()
		{
			foreach (plyGraph graph in graphs)
			{
				graph.Update();
			}
		}
	}
}
