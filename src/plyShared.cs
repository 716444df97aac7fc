using UnityEngine;

namespace cyveTra
{
	// The generic plyBlox callback with n arguments and no return value.
	public delegate void GeneralCallback(object sender, object[] args);
	
	// Generic callback for plyBlox, but with a return value.
	public delegate object ResultCallback(object sender, object[] args);
	
	// Callback delegate without arguments.
	public delegate void BasicCallback();

}
