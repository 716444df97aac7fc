using UnityEngine;

namespace cyveTra
{
	/// <summary>
	/// Marks a field to be shown as an enum flag field, optionally with a display name.
	/// </summary>
	public class EnumFlagAttribute : PropertyAttribute
	{
		/// <summary>
		/// This holds null when the parameterless constructor is used.
		/// </summary>
		public string enumName;

		public EnumFlagAttribute()
		{
		}

		public EnumFlagAttribute(string name)
		{
			enumName = name;
		}
	}
}
