using System;
using UnityEngine;

namespace cyveTra
{
    /// <summary>
    /// Provides an anatomy for an object that can provide data.
    /// </summary>
    [Serializable]
    public class plyDataObject
    {
        /// <summary>
        /// This is shared by every instance and used by the Active target type. It must be assigned
        /// before those lookups.
        /// </summary>
        public static GameObject activeGO { get; set; }

        /// <summary>
        /// The interface used to resolve references to implementors of values.
        /// </summary>
        public enum TargetObjectType
        {
            Name,
            Tag,
            Type,
            Active,
            None
        }

        /// <summary>
        /// The name of the data provider; nothing is resolved while it is empty.
        /// </summary>
        public string dataProviderName = "";

        /// <summary>
        /// The reference type.
        /// </summary>
        public TargetObjectType targetObjType;
        
        // Meaning changed based on targetObjType.
        // Name - target is a named object instance.
        // Tag - target is a tag, and one instance is picked.
        // Type - target is a type, and one instance is picked.
		public string targetObjTypeData = "";
        
        /// <summary>
        /// The name of a component that implements this interface;
        /// </summary>
        public string componentName = "";

        /// <summary>
        /// User data.
        /// </summary>
		public string[] nfo = new string[]{};

        /// <summary>
        /// Used to cache types used by reflection.
        /// </summary>
		private Type findType;

        /// <summary>
        /// Creates a copy of this data object.
        /// </summary>
        /// <returns></returns>
        public plyDataObject Copy()
        {
            plyDataObject t = new plyDataObject();

            t.dataProviderName = this.dataProviderName;
            t.targetObjType = targetObjType;
            t.targetObjTypeData = targetObjTypeData;
            t.componentName = componentName;
            // nfo is copied into a new array, so the copy can change its entries without touching
            // the original. The cached findType is not copied and is looked up again.
            t.nfo = new string[this.nfo.Length];
            for (int i = 0; i < this.nfo.Length; i++)
            {
                t.nfo[i] = this.nfo[i];
            }
            return t;
        }

	    public object GetValue()
	    {
		    // dataProviderName only gates resolution. Lookup itself uses the target data and
		    // componentName.
		    if (string.IsNullOrEmpty(dataProviderName) == true) return null;
		    if (targetObjType == TargetObjectType.None) return null;
						
			// Attempt to get object instance.
			GameObject theObj = null;
			if(targetObjType == TargetObjectType.Active)
			{
				theObj = activeGO;
			}
		    else if (targetObjType == TargetObjectType.Name)
			{
				theObj = GameObject.Find(targetObjTypeData);
			}
		    else if (targetObjType == TargetObjectType.Tag)
			{
				theObj = GameObject.FindWithTag(targetObjTypeData);
			}
			else if (targetObjType == TargetObjectType.Type)
			{
				// The resolved type is cached on first use, so a later change to targetObjTypeData
				// has no effect on this instance. A failed lookup is retried on every call.
				if(findType == null) 
				{
					findType = plyReflectionUtil.FindType(targetObjTypeData);
				}
				
				if(findType != null)
				{
					// This scans the scene on every call, and only the first instance found is
					// used.
					Component theRef = UnityEngine.Object.FindObjectOfType(findType) as Component;
					if(theRef != null)
					{
						theObj = theRef.gameObject;
					}
				}
			}
			
			// if found, and it is a valid data provider, return its value.
		    if (theObj != null)
		    {
			    plyDataProviderInterface dataProviderObj =
				    theObj.GetComponent(componentName) as plyDataProviderInterface;
			    if (dataProviderObj != null)
			    {
				    // nfo is passed to the provider to select which of its values to return.
				    return dataProviderObj.DataProvider_GetValue(nfo);
			    }
			    else
			    {
				    Debug.LogError(string.Format("The specified object [{0} :: {1}] does not implement plyDataProviderInterface.",
					    theObj.name, componentName));
			    }
		    }
		    else
		    {
			    Debug.LogError(string.Format("Could not find object [{0} :: {1}]", targetObjType, targetObjTypeData));
		    }

		    return null;
				
	    }
				
	    /// <summary>
	    /// This resolves the target with the same steps as GetValue. A found object without a
	    /// provider component is skipped silently.
	    /// </summary>
	    public void SetValue(object val)
	    {
		    if (string.IsNullOrEmpty(dataProviderName) == true) return;
		    if (targetObjType == TargetObjectType.None) return;
						
			// Attempt to get object instance.
			GameObject theObj = null;
			if(targetObjType == TargetObjectType.Active)
			{
				theObj = activeGO;
			}
		    else if (targetObjType == TargetObjectType.Name)
			{
				theObj = GameObject.Find(targetObjTypeData);
			}
		    else if (targetObjType == TargetObjectType.Tag)
			{
				theObj = GameObject.FindWithTag(targetObjTypeData);
			}
			else if (targetObjType == TargetObjectType.Type)
			{
				if(findType == null) 
				{
					findType = plyReflectionUtil.FindType(targetObjTypeData);
				}
				
				if(findType != null)
				{
					Component theRef = UnityEngine.Object.FindObjectOfType(findType) as Component;
					if(theRef != null)
					{
						theObj = theRef.gameObject;
					}
				}
			}
			
			// if found, and it is a valid data provider, set its value.
		    if (theObj != null)
		    {
			    plyDataProviderInterface dataProviderObj =
				    theObj.GetComponent(componentName) as plyDataProviderInterface;
			    if (dataProviderObj != null)
			    {
				    dataProviderObj.DataProvider_SetValue(nfo, val);
			    }
		    }
		    else
		    {
			    Debug.LogError(string.Format("Could not find object {0} :: {1}", targetObjType, targetObjTypeData));
		    }
					
				
	    }
        
		/// <summary>
		/// appendNfo is added after nfo, for example nfo [a] and append [b, c] give [a, b, c]. A
		/// null appendNfo passes nfo unchanged.
		/// </summary>
		public void Callback(string[] appendNfo)
		{
            if (string.IsNullOrEmpty(dataProviderName) == true) return;
		    if (targetObjType == TargetObjectType.None) return;
						
			// Attempt to get object instance.
			GameObject theObj = null;
			if(targetObjType == TargetObjectType.Active)
			{
				theObj = activeGO;
			}
		    else if (targetObjType == TargetObjectType.Name)
			{
				theObj = GameObject.Find(targetObjTypeData);
			}
		    else if (targetObjType == TargetObjectType.Tag)
			{
				theObj = GameObject.FindWithTag(targetObjTypeData);
			}
			else if (targetObjType == TargetObjectType.Type)
			{
				if(findType == null) 
				{
					findType = plyReflectionUtil.FindType(targetObjTypeData);
				}
				
				if(findType != null)
				{
					Component theRef = UnityEngine.Object.FindObjectOfType(findType) as Component;
					if(theRef != null)
					{
						theObj = theRef.gameObject;
					}
				}
			}
					
			// if found, and it is a valid data provider, pass on the callback.
		    if (theObj != null)
		    {
			    plyDataProviderInterface dataProviderObj =
				    theObj.GetComponent(componentName) as plyDataProviderInterface;
			    if (dataProviderObj != null)
			    {
				    if (appendNfo == null)
				    {
					    dataProviderObj.DataProvider_Callback(nfo);
				    }
				    else
				    {
					    string[] update = new string[nfo.Length + appendNfo.Length];
					    int i = 0;
					    for (int j = 0; j < nfo.Length; j++)
					    {
						    update[i] = nfo[j];
						    i++;
					    }
					    for (int j = 0; j < appendNfo.Length; j++)
					    {
						    update[i] = appendNfo[j];
						    i++;
					    }
					    dataProviderObj.DataProvider_Callback(update);
				    }
			    }
		    }
		    else
		    {
			    Debug.LogError(string.Format("Could not find object {0} :: {1}", targetObjType, targetObjTypeData));
		    }
		}
    }
}
