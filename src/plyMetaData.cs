/*
 * Holds one named value of a chosen kind, tagged by dataType, with one field per kind so Unity can
 * serialize it. SetValue and ResetToType set the tag and its field together. GetValue, ToString
 * and the TryGet methods read back only the field the tag selects, and some of them convert
 * between kinds. Copy duplicates the tag and its matching field. Encode and Decode turn non-object
 * entries into one text line and back, so both must agree on the separators and the enum
 * numbering.
 */
using System;
using UnityEngine;

namespace cyveTra {
	[Serializable]
	public class plyMetaData {
		/// <summary>
		/// Encode writes the numeric value of this enum, so reordering or inserting members changes
		/// how stored strings decode. For example, Int is written as 1 and Vector2 as 6.
		/// </summary>
		public enum DataType {
			Bool, Int, Float, String, Rect, Color, Vector2, Vector3, GameObject, UnityObject
		};

		[SerializeField]
		public string name = "";
		[SerializeField]
		public DataType dataType;
		[SerializeField]
		public bool boolValue;
		[SerializeField]
		public int intValue;
		[SerializeField]
		public float floatValue;
		[SerializeField]
		public string stringValue;
		[SerializeField]
		public Rect rectValue;
		[SerializeField]
		public Color colorValue;
		[SerializeField]
		public Vector2 vect2Value;
		[SerializeField]
		public Vector3 vect3Value;
		[SerializeField]
		public GameObject goValue;
		[SerializeField]
		public UnityEngine.Object uObjValue;

		/// <summary>
		/// Only the field picked by dataType is copied, and the rest keep a fresh instance's
		/// defaults. Object references are assigned, so the copy points at the same GameObject or
		/// asset.
		/// </summary>
		public plyMetaData Copy() {
			plyMetaData md = new plyMetaData ();

			md.name = this.name;
			md.dataType = this.dataType;

			switch (this.dataType) {
			case DataType.Bool:
				md.boolValue = this.boolValue;
				break;
			case DataType.Int:
				md.intValue = this.intValue;
				break;
			case DataType.Float:
				md.floatValue = this.floatValue;
				break;
			case DataType.String:
				md.stringValue = this.stringValue;
				break;
			case DataType.Rect:
				md.rectValue = this.rectValue;
				break;
			case DataType.Color:
				md.colorValue = this.colorValue;
				break;
			case DataType.Vector2:
				md.vect2Value = this.vect2Value;
				break;
			case DataType.Vector3:
				md.vect3Value = this.vect3Value;
				break;
			case DataType.UnityObject:
				md.uObjValue = this.uObjValue;
				break;
			case DataType.GameObject:
				md.goValue = this.goValue;
				break;
			}

			return md;
		}

		/// <summary>
		/// Value types come back boxed. Null is returned for an empty object field and for a
		/// dataType outside the enum, which Decode can produce from an unknown number.
		/// </summary>
		public object GetValue() {

			switch (dataType) {
			case DataType.Bool:
				return boolValue;
			case DataType.Int:
				return intValue;
			case DataType.Float:
				return floatValue;
			case DataType.String:
				return stringValue;
			case DataType.Rect:
				return rectValue;
			case DataType.Color:
				return colorValue;
			case DataType.Vector2:
				return vect2Value;
			case DataType.Vector3:
				return vect3Value;
			case DataType.UnityObject:
				return uObjValue;
			case DataType.GameObject:
				return goValue;
			}

			return null;
		}

		/// <summary>
		/// Unlike SetValue, this clears every field, so values from an earlier kind are not left
		/// behind. Color starts as white rather than the all-zero struct default.
		/// </summary>
		public void ResetToType(DataType t) {
			dataType = t;
			boolValue = false;
			intValue = 0;
			floatValue = 0f;
			stringValue = "";
	        rectValue = new Rect();
			colorValue = Color.white;
			vect2Value = Vector2.zero;
			vect3Value = Vector3.zero;
			uObjValue = null;
			goValue = null;
		}

		/// <summary>
		/// Picks the kind from the runtime type of val. Matches for plain types are exact, so 3
		/// becomes Int while a double such as 3.5 or a long is rejected with the error below.
		/// Fields of other kinds are not cleared.
		/// </summary>
		public void SetValue(object val) {
			if (val != null) {
				if (val.GetType() == typeof(bool)) { dataType = plyMetaData.DataType.Bool; boolValue = (bool)val; return; }
				if (val.GetType() == typeof(int)) { dataType = plyMetaData.DataType.Int; intValue = (int)val; return; }
				if (val.GetType() == typeof(float)) { dataType = plyMetaData.DataType.Float; floatValue = (float)val; return; }
				if (val.GetType() == typeof(string)) { dataType = plyMetaData.DataType.String; stringValue = (string)val; return; }
				if (val.GetType() == typeof(Rect)) { dataType = plyMetaData.DataType.Rect; rectValue = (Rect)val; return; }
				if (val.GetType() == typeof(Color)) { dataType = plyMetaData.DataType.Color; colorValue = (Color)val; return; }
				if (val.GetType() == typeof(Vector2)) { dataType = plyMetaData.DataType.Vector2; vect2Value = (Vector2)val; return; }
				if (val.GetType() == typeof(Vector3)) { dataType = plyMetaData.DataType.Vector3; vect3Value = (Vector3)val; return; }
				// GameObject must be tested before the general check below, which would also
				// accept it and file it as UnityObject.
				if (val.GetType() == typeof(GameObject)) { dataType = plyMetaData.DataType.GameObject; goValue = (GameObject)val; return; }
				// Any other UnityEngine.Object subclass, such as a Component, lands here.
				if (typeof(UnityEngine.Object).IsAssignableFrom(val.GetType())) { dataType = plyMetaData.DataType.UnityObject; uObjValue = (UnityEngine.Object)val; return; }
			}
			// Reached for null or any unsupported type, and the entry keeps its previous kind and
			// value.
			Debug.LogError("Could not set meta data. Unsupported value type.");
		}

		/// <summary>
		/// Null strings and empty object fields give "" instead of throwing.
		/// </summary>
		public override string ToString() {

			switch (dataType) {
			case DataType.Bool:
				return boolValue.ToString();
			case DataType.Int:
				return intValue.ToString();
			case DataType.Float:
				return floatValue.ToString();
			case DataType.String:
				return (stringValue != null) ? stringValue : "";
			case DataType.Rect:
				return rectValue.ToString();
			case DataType.Color:
				return colorValue.ToString();
			case DataType.Vector2:
				return vect2Value.ToString();
			case DataType.Vector3:
				return vect3Value.ToString();
			case DataType.UnityObject:
				return (uObjValue != null) ? uObjValue.ToString() : "";
			case DataType.GameObject:
				return (goValue != null) ? goValue.ToString() : "";
			}

			return "";
		}

		/// <summary>
		/// Int and Float map nonzero to true, so 0.5 gives true. Strings go through bool.TryParse,
		/// which accepts "true" or "False" in any case but not "1". All other kinds give false.
		/// </summary>
		public bool TryGetBool(out bool v) {
			try {
				switch (dataType) {
				case DataType.Bool:
					v = boolValue;
					return true;
				case DataType.Int:
					v = intValue != 0;
					return true;
				case DataType.Float:
					v = floatValue != 0;
					return true;
				case DataType.String:
					return bool.TryParse(stringValue, out v);
				}
				v = false;
				return false;
			} catch {
				v = false;
				return false;
			}
		}

		/// <summary>
		/// Float is truncated toward zero, so 2.9 gives 2 and -2.9 gives -2. Bool gives 1 or 0.
		/// </summary>
		public bool TryGetInt(out int v) { 
			try {
				switch (dataType) {
				case DataType.Bool:
					v = boolValue ? 1 : 0;
					return true;
				case DataType.Int:
					v = intValue;
					return true;
				case DataType.Float:
					v = (int)floatValue;
					return true;
				case DataType.String:
					return int.TryParse(stringValue, out v);
				}
				v = 0;
				return false;
			} catch {
				v = 0;
				return false;
			}
		}

		public bool TryGetFloat(out float v) { 
			try {
				switch (dataType) {
				case DataType.Bool:
					v = boolValue ? 1 : 0;
					return true;
				case DataType.Int:
					v = intValue;
					return true;
				case DataType.Float:
					v = floatValue;
					return true;
				case DataType.String:
					return float.TryParse(stringValue, out v);
				}
				v = 0f;
				return false;
			} catch {
				v = 0f;
				return false;
			}
		}

		public bool TryGetRect(out Rect v) { 
			try {
				switch (dataType) {
				case DataType.Rect:
					v = rectValue;
					return true;
				}
				v = new Rect();
				return false;
			} catch {
				v = new Rect();
				return false;
			}
		}

		/// <summary>
		/// A Vector3 is read as r, g, b with alpha 1, and any other kind yields black with false.
		/// </summary>
		public bool TryGetColor(out Color v) { 
			try {
				switch (dataType) {
				case DataType.Vector3: 
					v = new Color(vect3Value.x, vect3Value.y, vect3Value.z, 1);
					return true;
				case DataType.Color: 
					v = colorValue;
					return true;
				}
				v = Color.black;
				return false;
			} catch {
				v = Color.black;
				return false;
			}
		}

		/// <summary>
		/// A Vector3 loses its z through Unity's implicit conversion.
		/// </summary>
		public bool TryGetVector2(out Vector2 v) { 
			try {
				switch (dataType) {
				case DataType.Vector2: 
					v = vect2Value;
					return true;
				case DataType.Vector3: 
					v = (Vector2)vect3Value;
					return true;
				}
				v = Vector2.zero;
				return false;
			} catch {
				v = Vector2.zero;
				return false;
			}
		}

		/// <summary>
		/// A Vector2 gains z = 0 through Unity's implicit conversion.
		/// </summary>
		public bool TryGetVector3(out Vector3 v) { 
			try {
				switch (dataType) {
				case DataType.Vector2: 
					v = (Vector3)vect2Value;
					return true;
				case DataType.Vector3: 
					v = vect3Value;
					return true;
				}
				v = Vector3.zero;
				return false;
			} catch {
				v = Vector3.zero;
				return false;
			}
		}

		/// <summary>
		/// A GameObject entry returns true whatever goValue holds. A UnityObject entry succeeds
		/// only if it holds a Component, which yields the GameObject it is attached to.
		/// </summary>
		public bool TryGetGameObject(out GameObject v) { 
			try {
				switch (dataType) {
				case DataType.GameObject: 
					v = goValue;
					return true;
				case DataType.UnityObject: 
					Component c = uObjValue as Component;
					if (c != null) {
						v = c.gameObject;
						return v != null;
					}
					break;
				}
				v = null;
				return false;
			} catch {
				v = null;
				return false;
			}
		}

		/// <summary>
		/// Only UnityObject entries are checked, so a GameObject entry or a non-Component asset
		/// gives false.
		/// </summary>
		public bool TryGetComponent(out Component v) { 
			try {
				switch (dataType) {
				case DataType.UnityObject: 
					v = uObjValue as Component;
					return v != null;
				}
				v = null;
				return false;
			} catch {
				v = null;
				return false;
			}
		}

		/// <summary>
		/// Both object kinds succeed only when the reference is non-null. Unity's overloaded
		/// comparison also treats a destroyed object as null.
		/// </summary>
		public bool TryGetUnityObject(out UnityEngine.Object v) { 
			try {
				switch (dataType) {
				case DataType.UnityObject: 
					v = uObjValue;
					return v != null;
				case DataType.GameObject: 
					v = goValue;
					return v != null;
				}
				v = null;
				return false;
			} catch {
				v = null;
				return false;
			}
		}



		/// <summary>
		/// Object references cannot be written as text, so those kinds give null. The line is the
		/// name, the kind number and the value joined by the unit separator. For example, a Vector2
		/// named "p" holding (1, 2) becomes p, 6 and "1|2".
		/// </summary>
		public static string Encode(plyMetaData md) {
			if (md.dataType == DataType.UnityObject || md.dataType == DataType.GameObject) {
				return null;
			}

			string data;
			// Decode splits on this separator and needs exactly three parts, so a name or string
			// value containing it cannot be read back.
			data = md.name + '\u001F' + ((int)md.dataType).ToString() + '\u001F';

			switch (md.dataType) {
			case DataType.Bool:
				data += md.boolValue ? "1" : "0";
				break;
			case DataType.Int:
				data += md.intValue.ToString();
				break;
			case DataType.Float:
				data += md.floatValue.ToString();
				break;
			case DataType.String:
				data += md.stringValue;
				break;
			case DataType.Rect:
				// Compound values join their components with '|' in the order Decode reads them
				// back.
				data += md.rectValue.x + "|" + md.rectValue.y + "|" + md.rectValue.width + "|" + md.rectValue.height;
				break;
			case DataType.Color:
				data += md.colorValue.r + "|" + md.colorValue.g + "|" + md.colorValue.b + "|" + md.colorValue.a;
				break;
			case DataType.Vector2:
				data += md.vect2Value.x + "|" + md.vect2Value.y;
				break;
			case DataType.Vector3:
				data += md.vect3Value.x + "|" + md.vect3Value.y + "|" + md.vect3Value.z;
				break;
			}
			
			return data;
		}
		
		/// <summary>
		/// Returns null for null or empty input and for a line without exactly three parts. Errors
		/// from int.Parse or float.Parse, such as a non-numeric kind, are thrown to the caller.
		/// </summary>
		public static plyMetaData Decode(string data) {
			if (string.IsNullOrEmpty(data)) {
				return null;
			}

			string[] split = data.Split ('\u001F');
			if (split.Length != 3) {
				Debug.LogError("MetaData can't decode this string: " + data);
				return null;
			}

			plyMetaData md = new plyMetaData();
			md.name = split[0];
			md.dataType = (plyMetaData.DataType) int.Parse(split[1]);

			switch (md.dataType) {
			case DataType.Bool:
				// Only "1" reads as true, which matches what Encode writes, and anything else is
				// false.
				md.boolValue = split[2] == "1";
				break;
			case DataType.Int:
				md.intValue = int.Parse(split[2]);
				break;
			case DataType.Float:
				md.floatValue = float.Parse(split[2]);
				break;
			case DataType.String:
				md.stringValue = split[2];
				break;
			case DataType.Rect:
				string[] rect = split [2].Split ('|');
				md.rectValue = new Rect(float.Parse(rect[0]), float.Parse(rect[1]), float.Parse(rect[2]), float.Parse(rect[3]));
				break;
			case DataType.Color:
				string[] color = split [2].Split ('|');
				md.colorValue = new Color(float.Parse(color[0]), float.Parse(color[1]), float.Parse(color[2]), float.Parse(color[3]));
				break;
			case DataType.Vector2:
				string[] vect2 = split [2].Split ('|');
				md.vect2Value = new Vector2(float.Parse(vect2[0]), float.Parse(vect2[1]));
				break;
			case DataType.Vector3:
				string[] vect3 = split [2].Split ('|');
				md.vect3Value = new Vector3(float.Parse(vect3[0]), float.Parse(vect3[1]), float.Parse(vect3[2]));
				break;
			}

			return md;
		}
	}
}
