using UnityEngine;
using System.Collections.Generic;
using System;

namespace cyveTra
{
    /// <summary>
    /// Represents a single base node of a graph.
    ///
    /// Customize this class, as needed to define new nodes.
    ///
    /// </summary>
    public class plyNode : plyMetaDataInterface
    {
		/// <summary>
		/// Codes to be returned by overridden Enter and Progress methods.
		/// zero and greater are user codes (what "branch" or outlink to take).<br>
		/// </summary>
		public enum ReturnCode
		{
			/// <summary>
			/// These codes are negative so they never collide with outlink indices, which start at
			/// 0.
			/// </summary>
			Continue	= -1,
			WaitingForData	= -2,
			Stop		= -3,
		}

        /// <summary>
        /// The actual outlink objects. Meaning depends on id, at runtime.
        /// </summary>
        [System.NonSerialized]
        public plyNode[] outLinks = new plyNode[0];
        
        /// <summary>
        /// The id of outlink objects.
        /// </summary>
        public int[] outLinkIds = new int[0];

        /// <summary>
        /// The identity of the instance of this node in a graph.
        /// </summary>
        public int id = -1;

        /// <summary>
        /// Any custom indentification string.
        /// </summary>
		public string customIdent = "";
        
        /// <summary>
        /// Here and valid for all nodes, is the ability to visibly add a comment.
        /// </summary>
        public string comment = "";
        
        /// <summary>
        /// Should comments be seen while in run-mode and viewing the graph?
        /// </summary>
        public bool showComment = true;

        /// <summary>
        /// The user definitions of meta data on a node.
        /// </summary>
		public plyMetaData[] metaData = new plyMetaData[0];

        /// <summary>
        /// The runtime constructed map of metadata accessors.
        /// </summary>
		public Dictionary<string,plyMetaData> runtimeMetaData
		{
			get;
			private set;
		}
        
        /// <summary>
        /// Private implementation of the offset into the outLinks array
        /// for this node.
        /// </summary>
		public int __outlinks_offset {get;set;}
        
        /// <summary>
        /// Private implementation stores a user-defined object.
        /// </summary>
		public object __node_ed{get;set;}
        
        /// <summary>
        /// The area of the node in the graph view.
        /// </summary>
		public Rect __rect = new Rect();
				
        /// <summary>
        /// The owning graph, set in Awake.
        /// </summary>
		public plyGraph owningGraph { get; private set; }
        
        /// <summary>
        /// Setup all outlink placeholder references. Called when an instance is created.
        /// </summary>
		public virtual void OnAddedToGraph()
		{
			__rect = new Rect(0,0,100,40);

            // Both arrays get the same length, one slot per outlink, with -1 and null meaning
            // unlinked.
            outLinkIds = new int[InitOutlinkCount()];
            outLinks = new plyNode[InitOutlinkCount()];

            for (int k = 0; k < this.outLinkIds.Length; k++)
			{
				this.outLinkIds[k] = -1;
				this.outLinks[k] = null;
			}
		}

	    /// <summary>
	    /// Can specify how how many runtime, mutable outlink references to have.
	    /// This hook is only used when constructing an instance of the node.
	    ///
	    /// This should not be confused with the Enter(); conditional return value.
	    /// </summary>
	    /// <returns></returns>
	    public virtual int InitOutlinkCount()
	    {
		    return 1;
	    }
				
        /// <summary>
        /// Called to set initial data. Can be used to handle object initializing.
        /// </summary>
        /// <param name="owningGraph"></param>
        public void Awake(plyGraph owningGraph)
        {
            this.owningGraph = owningGraph;
					
            // Metadata names must be unique, because Add throws on a duplicate name.
            this.runtimeMetaData = new Dictionary<string, plyMetaData>(metaData.Length);
            for (int c = 0; c < metaData.Length; c++)
            {
				if(metaData != null)
	                this.runtimeMetaData.Add(metaData[c].name, metaData[c]);
            }
	
            // Outside the editor the serialized array is released after the map is built, so
            // CopyTo must not run after Awake in a player.
            if (UnityEngine.Application.isEditor == false)
            {
                this.metaData = null;
            }
        }

        /// <summary>
        /// Logging support.
        /// </summary>
		public void LogError(string message)
		{
			Debug.LogError(string.Format("[{0}]: {1}", PrettyName(), message) );
		}
		
        /// <summary>
        /// Logging support.
        /// </summary>
		public void LogWarning(string message)
		{
			Debug.LogWarning(string.Format("[{0}]: {1}", PrettyName(), message) );
		}

        /// <summary>
        /// Get the display name of this node.
        /// </summary>
        /// <returns></returns>
        public virtual string PrettyName()
		{
			return "unknown";
		}

	    /// <summary>
	    /// The target receives empty outlinks, so links must be rebuilt for the new graph. Metadata
	    /// is copied deeply and the id is not copied.
	    /// </summary>
	    public virtual void CopyTo(plyNode n)
	    {
		    n.customIdent = this.customIdent;
		    n.comment = this.comment;
		    n.showComment = this.showComment;
		    n.outLinks = new plyNode[this.outLinks.Length];
		    n.outLinkIds = new int[this.outLinkIds.Length];
		
		    n.metaData = new plyMetaData[this.metaData.Length];
		
		    // Copy is used to copy nodes between instances.
		    // We have to make sure outlinks don't actually copy the value or
		    // in one instance we might get results from another instance.
		    for (int i = 0; i < this.outLinks.Length; i++)
		    {
			    n.outLinks[i] = null;
		    }
		    for (int i = 0; i < this.outLinkIds.Length; i++)
		    {
			    n.outLinkIds[i] = -1;
		    }
		    for (int i = 0; i < this.metaData.Length; i++)
		    {
			    n.metaData[i] = this.metaData[i].Copy();
		    }
	    }
        
	    /// <summary>
	    /// A return of 0 or more selects an outlink. The base node stops.
	    /// </summary>
	    public virtual int Enter()
	    {
		    return (int)ReturnCode.Stop;
	    }

	    public virtual int Update()
	    {
		    return (int)ReturnCode.Stop;
	    }

	    /// <summary>
	    /// Only node types that are waiting for inlinks do anything with the data variable. Otherwise the passed in data is dropped on of the floor.
	    /// </summary>
	    /// <param name="data">data passed into the node</param>
	    public virtual void ReceiveData(object data)
	    {
	    }

	    /// <summary>
	    /// Overridable method to provide a list of LanuageStrings.
	    /// </summary>
	    /// <param name="languagesAsset"></param>
	    /// <returns>List of Language Strings to process and locallize.</returns>
	    public virtual List<LanguageString> GetStrings(LanguagesAsset languagesAsset)
	    {
		    return null;
	    }

		/// <summary>
		/// This method is called when languages are loaded to refresh any cached strings.
		/// </summary>
	    public virtual void UpdateStrings()
	    {
	    }


        /// <summary>
        /// Return all metadata names as structures.
        /// </summary>
        /// <returns></returns>
		public Dictionary<string, plyMetaData> AllMetaData()
		{
			return runtimeMetaData;
		}
        
        /// <summary>
        /// Returns a list of plyMetaData objects reflecting all meta data for this node.
        /// </summary>
        /// <returns></returns>
		public List<plyMetaData> AllMetaDataList()
		{
			List<plyMetaData> r = new List<plyMetaData>();
			
			foreach(plyMetaData md in runtimeMetaData.Values)
			{
				r.Add(md);
			}
			
			return r;
		}

        /// <summary>
        /// Get a metadata object by name.
        /// </summary>
        /// <param name="name">The name of the metadata object to return.</param>
        /// <returns>plyMetaData object, null if not found.</returns>
		public plyMetaData GetMetaData(string name)
		{
			// This needs Awake to have run first; before that runtimeMetaData is null.
			if(runtimeMetaData.ContainsKey(name))
				return runtimeMetaData[name];
			
			return null;
		}

        /// <summary>
        /// Gets a named meta datum value as an object.
        /// Could be null!
        /// </summary>
        /// <param name="name">The name of the meta data object to get the value for.</param>
        /// <returns></returns>
		public object GetMetaDataValue(string name)
		{
			plyMetaData md = GetMetaData(name);
			if(md == null) return null;
			return md.GetValue();
		}
		
        /// <summary>
        /// Sets a value for a named meta data object.
        /// If the object does not exist, it will be created.
        /// </summary>
        /// <param name="name">The name of the metadat a object to create or set.</param>
        /// <param name="val">The value to set the meta data object to.</param>
		public void SetMetaDataValue(string name, object val)
		{
			plyMetaData md = GetMetaData(name);
			
			if(md == null)
			{
				md = new plyMetaData();
				md.name = name;
				// A value set for a missing name is created only in the runtime map and is not
				// part of the serialized metaData.
				runtimeMetaData.Add(name, md);
			}
			
			md.SetValue(val);
		}
    }
}
