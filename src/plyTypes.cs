using System;
using System.Collections.Generic;
using UnityEngine;

namespace cyveTra
{
	/// <summary>
	/// Each nfo array names the value to read, write or subscribe to; how it is read is up to each
	/// implementation.
	/// </summary>
	public interface plyDataProviderInterface
	{
		object	DataProvider_GetValue(String[] nfo);
		void	DataProvider_SetValue(String[] nfo, object value);
		
		//	the subscribing method and name are passed here so that the provider can
		//	send the value back automatically whenever it gets a chance
		void	DataProvider_Callback(String[] nfo);
	}
	/// <summary>
	/// Looks up metadata by name, either as a name-keyed dictionary or as a list.
	/// </summary>
	public interface plyMetaDataInterface
	{
		Dictionary<string, plyMetaData> AllMetaData();
		List<plyMetaData> AllMetaDataList();
		
		plyMetaData GetMetaData(String name);
		
		object GetMetaDataValue(String name);
		void SetMetaDataValue(String name, object val);
	}

}
