/*
 * Defines the stock graph nodes: a condition branch, a message sender, a value setter, a timed
 * wait and a debug logger. Each overrides PrettyName, CopyTo and Enter, and each CopyTo runs the
 * base copy first and then casts the target to its own type to copy its own fields. Enter returns
 * either an outlink index or a ReturnCode. Only Wait overrides Update, returning Continue until
 * its timer runs out. Values are read and written through plyDataObject and plyMetaData.
 */
using System;
using UnityEngine;

namespace cyveTra
{
    /// <summary>
    /// Node for branching logic based on a plyCondition.
    ///
    /// Outlink 0 is for true.
    /// Outlink 1 is for false.
    /// </summary>
    public class plyNode_Cond : plyNode
    {
        public plyCondition[] conditions = new plyCondition[0];

        public override string PrettyName()
        {
            return "Condition";
        }

        public override void OnAddedToGraph()
        {
            base.OnAddedToGraph();
        }

        public override void CopyTo(plyNode n)
        {
            base.CopyTo(n);
            
			// The target must be a plyNode_Cond, or pc is null and the loop below throws.
			plyNode_Cond pc = n as plyNode_Cond;
			pc.conditions = new plyCondition[this.conditions.Length];
			for(int i = 0;i < conditions.Length;++i)
			{
				pc.conditions[i] = conditions[i].Copy();
			}
        }

	    /// <summary>
	    /// The base OnAddedToGraph uses this count to size outLinks and outLinkIds, giving slot 0
	    /// for true and slot 1 for false.
	    /// </summary>
	    public override int InitOutlinkCount()
	    {
		    return 2;
	    }

	    public override int Enter()
	    {

		    // Starting at true means an empty conditions array takes outlink 0.
		    bool res = true;
		
		    for (int i = 0; i < conditions.Length; i++)
		    {
			    // Each condition folds its result into res in array order. For example, with res
			    // true, an AND condition that fails gives false, and a following OR condition that
			    // passes gives true again. A first condition set to OR always leaves res true.
			    res = conditions[i].Run(res);
		    }

		    if (res == false)
		    {
			    return 1; // go to false state
		    }
		    else
		    {
			    return 0; // go to true state.
		    }
	    }
    }

    /// <summary>
    /// Special node to send messages to target objects.
    /// </summary>
    public class plyNode_Msg : plyNode
    {
        /// <summary>
        /// The interface used to resolve references to implementors of values.
        /// </summary>
		public enum TargetObjectType
		{
			Name,
			Tag,
			Type,
			Active,
			Self
		}

        /// <summary>
        /// How the target object is found.
        /// </summary>
        public TargetObjectType targetObjType;
		public string targetObjTypeData = "";
		public string methodName = "";
		
		public plyDataObject val = new plyDataObject();
		
		private System.Type findType;
        
        public override string PrettyName()
        {
            return "Message";
        }
        
        public override void OnAddedToGraph()
        {
            base.OnAddedToGraph();
            
            this.__rect.width = 120;
        }
        
        public override void CopyTo(plyNode n)
        {
            base.CopyTo(n);
			
			plyNode_Msg nm = n as plyNode_Msg;
			nm.targetObjType = targetObjType;
			nm.targetObjTypeData = targetObjTypeData;
			nm.methodName = methodName;
			nm.val = val.Copy();
        }

	    public override int Enter()
	    {
		    GameObject target = GetGameObject();

		    if (target != null)
		    {
			    // With no componentName on val, SendMessage is called with a null argument.
			    object arg = string.IsNullOrEmpty(val.componentName) ? null : val.GetValue();
			    target.SendMessage(methodName, arg);
		    }
		    else
		    {
			    LogError(string.Format("Could not find object {0} :: {1}", this.targetObjType, this.targetObjTypeData));
			    // A missing target stops the graph here rather than following outlink 0.
			    return (int)ReturnCode.Stop;
		    }
		    return 0;
	    }

	    private GameObject GetGameObject()
	    {
		    if (targetObjType == TargetObjectType.Self)
		    {
			    // This depends on Awake having set owningGraph.
			    Component owner = owningGraph.owningGraphManager;
			    return owner.gameObject;
		    }
		    else if (targetObjType == TargetObjectType.Active)
		    {
			    return plyDataObject.activeGO;
		    }
		    else if (targetObjType == TargetObjectType.Name)
		    {
			    return GameObject.Find(targetObjTypeData);
		    }
		    else if (targetObjType == TargetObjectType.Tag)
		    {
			    return GameObject.FindWithTag(targetObjTypeData);
		    }
		    else if (targetObjType == TargetObjectType.Type)
		    {
			    // The type is looked up once and cached, but only when the lookup succeeds, so a
			    // failed lookup is tried again on the next call.
			    if (findType == null)
			    {
				    findType = plyReflectionUtil.FindType(targetObjTypeData);
			    }
			
			    if (findType != null)
			    {
				    Component theRef = GameObject.FindObjectOfType(findType) as Component;
				    if (theRef != null)
				    {
					    return theRef.gameObject;
				    }
			    }
		    }
		    return null;
	    }
    }

    /// <summary>
    /// Special node to update a plyDataProviderInterface object
    /// </summary>
    public class plyNode_SetVar : plyNode
    {
        public plyDataObject targetData = new plyDataObject();
        public plyMetaData value = new plyMetaData();

        public override string PrettyName()
        {
            return "SetValue";
        }
                
        public override void OnAddedToGraph()
        {
            base.OnAddedToGraph();
            // This name identifies the metadata entry for this node.
            value.name = "value";
            this.__rect.width = 120;
        }
                
        public override void CopyTo(plyNode n)
        {
            base.CopyTo(n);
            plyNode_SetVar n1 = (n as plyNode_SetVar);
            
            n1.targetData = targetData.Copy();
            n1.value = value.Copy();
        }

	    public override int Enter()
	    {
		    // The value is read from this node's metadata and written to the provider on each
		    // Enter, and outlink 0 always follows.
		    targetData.SetValue(value.GetValue());
		    return 0;
	    }
    }

    /// <summary>
    /// Special node which waits and then progresses.
    /// </summary>
    public class plyNode_Wait : plyNode
    {
        public float waitTime = 1;

        /// <summary>
        /// This is runtime countdown state, and CopyTo does not copy it.
        /// </summary>
        float timer;

        public override string PrettyName()
        {
            return "Wait";
        }

        public override void CopyTo(plyNode n)
        {
            base.CopyTo(n);
            plyNode_Wait n1 = (n as plyNode_Wait);
						
            n1.waitTime = waitTime;
        }
				
	    public override int Enter()
	    {
		    // Entering resets the countdown and stays on this node until Update reports that the
		    // countdown is finished.
		    timer = waitTime;
		    return (int)plyNode.ReturnCode.Continue;
	    }
				
	    public override int Update()
	    {
		    timer -= Time.deltaTime;

		    // For example, with waitTime 1 and a deltaTime of 0.4, the timer goes 0.6, then 0.2,
		    // then -0.2, so the third Update returns 0. A waitTime of zero or less finishes on the
		    // first Update.
		    if (timer <= 0.0f)
		    {
			    return 0;
		    }
		    return (int)plyNode.ReturnCode.Continue;
	    }
	}

    /// <summary>
    /// Special node for dumping debug messages to the console.
    /// </summary>
    public class plyNode_Dbg : plyNode
    {
        public string msgLabel = "";

        public plyDataObject val = new plyDataObject();

        public override string PrettyName()
        {
            return "Debug";
        }

        public override void OnAddedToGraph()
        {
            base.OnAddedToGraph();
            this.__rect.width = 200;
        }

        public override void CopyTo(plyNode n)
        {
            base.CopyTo(n);
            plyNode_Dbg n1 = (n as plyNode_Dbg);

            n1.msgLabel = msgLabel;
            n1.val = val.Copy();
        }

	    public override int Enter()
	    {
		    object result = string.IsNullOrEmpty(val.componentName) ? null : val.GetValue();
		    if (result != null)
		    {
			    // The value is appended directly to the label with no separator.
			    Debug.Log(msgLabel + result.ToString());
		    }
		    else
		    {
			    Debug.Log(msgLabel);
		    }
		
		    // With no outlink slots, the node ends the flow instead of returning index 0.
		    if (this.outLinks.Length < 1)
			    return (int)ReturnCode.Stop; // End.

		    return 0;
	    }
    }
}
