/*
 * Resolves types from name strings, and reads, writes, compares and converts values through
 * reflection. FindType tries a fixed series of assembly-qualified names and then every assembly
 * that was loaded at the time of the first full search, and it caches each type it finds under the
 * requested name. The member helpers handle FieldInfo and PropertyInfo alike by switching on
 * MemberType, and they log failures rather than throw. The TryCompareTo and TryGet methods accept
 * a boxed value of several types and convert it to the target type by fixed rules. Their return
 * value reports whether that conversion was possible, and each of them reads the runtime type of
 * the object, so the object must not be null.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

namespace cyveTra
{
	public static class plyReflectionUtil {
		//
		//	Types that were found are cached here so that later queries for the same name return at once.
		//
		private static readonly Dictionary<string, Type> typeCache = new Dictionary<string, Type>();
	
		/// <summary>
		/// Returns null both when no lookup matches and when anything throws; for example, a null
		/// name makes the cache lookup throw and so yields null. Only found types are cached, so a
		/// name that fails is searched in full again on every call.
		/// </summary>
		public static Type FindType(string name) {
			try{
				Type t = null;
				if (typeCache.TryGetValue(name, out t)) {
					if (!ReferenceEquals(t, null)) {
						return t;
					}
				}
			//	1) try normal find
				t = Type.GetType(name);
				if (ReferenceEquals(t, null)) {
				//	2) try the game's own script assembly
					t = Type.GetType(name + ",Assembly-CSharp");
					if (ReferenceEquals(t, null)) {
					//	3) try loading any unity built-in types automatically
						t = Type.GetType(name + ",UnityEngine");
						if (ReferenceEquals(t, null)) {
							// Lets callers pass a name without its namespace, so "Foo" is also
							// tried as "UnityEngine.Foo" in the UnityEngine assembly.
							t = Type.GetType("UnityEngine."+name + ",UnityEngine");
							if (ReferenceEquals(t, null)) {
								t = Type.GetType(name + ",plyBlox");
								if (ReferenceEquals(t, null)) {
									t = Type.GetType("plyBloxKit."+name + ",plyBlox");
									if (ReferenceEquals(t, null)) {
											t = Type.GetType(name + ",plyGame");
											if (ReferenceEquals(t, null)) {
												t = Type.GetType("plyGame."+name + ",plyGame");
												if (ReferenceEquals(t, null)) {
													t = Type.GetType("plyGame."+name + ",plyRPG");
													if (ReferenceEquals(t, null)) {
													
													// this brute force search can be bad for performance, but
													// found types are cached afterwards.
														if (asms==null) {
															asms = new List<string>();
															Assembly[] asmsb = AppDomain.CurrentDomain.GetAssemblies();
															for (int i=0; i<asmsb.Length; i++) {
																asms.Add(asmsb[i].FullName);
															}
														}
														foreach (String assemblyName in asms) {
														// try the assemblyname with the type we're looking for
															t = Type.GetType(name + "," + assemblyName);
															if (!ReferenceEquals(t, null)) {
																break;
															}
														}
														if (ReferenceEquals(t, null)) {
															foreach (String assemblyName in asms) {
															
															// try to see if its name for namespace matches an assembly
															//  ex:	"plyGame.plyThing", try plyGame + "," + plyGame....."
																String namespaceReplacementMaybe = assemblyName.Substring(0, assemblyName.IndexOf(","));
																t = Type.GetType(namespaceReplacementMaybe + "." + name + "," + assemblyName);
																if (!ReferenceEquals(t, null)) {
																	break;
																}
															}
														}
														if (ReferenceEquals(t, null)) {
															return null;
														}
													}
												}
											}
										}
									}
								}
							}
						}
					}
				
				// Keyed by the name exactly as it was requested, so "Foo" and "UnityEngine.Foo"
				// get separate entries even when they resolve to the same type.
				typeCache.Add(name, t);
				return t;
			}catch{
				return null;
			}
		}
		
		/// <summary>
		/// Stays null until the first lookup that reaches the assembly scan.
		/// </summary>
		private static List<string> asms;
	
		public static void ExecuteStatic(Type t, String methodName, String arg) {
			// Only a public static method whose single parameter is exactly string matches.
			// Exceptions thrown by that method are not caught here and reach the caller wrapped in
			// a TargetInvocationException.
			MethodInfo mi = t.GetMethod(methodName, BindingFlags.Static | BindingFlags.Public, null, new Type[] { typeof(string) }, null);
			if (mi!=null) {
				mi.Invoke(null, new object[] { arg });
			}else{
				Debug.LogError("Could not find public static method ["+methodName+"] (which takes one string argument) in ["+t.Name+"]");
			}
		}
		
		//---------------------------------------------------------------------
		//	functions that return fields and properties from classes	v
		
		public static FieldInfo[] GetPublicFields(Type type) {
			return type.GetFields(BindingFlags.Instance | BindingFlags.Public);
		}
		
		public static PropertyInfo[] GetPublicProperties(Type type) {
			return type.GetProperties(BindingFlags.Instance | BindingFlags.Public);
		}
		
		/// <summary>
		/// Fields come first and properties after them, each group in the order reflection returns
		/// it.
		/// </summary>
		public static List<MemberInfo> GetPublicFieldsAndProperties(Type type) {
			var ret = new List<MemberInfo>();
			ret.AddRange(type.GetFields(BindingFlags.Instance | BindingFlags.Public));
			ret.AddRange(type.GetProperties(BindingFlags.Instance | BindingFlags.Public));
			return ret;
		}
		
		//---------------------------------------------------------------------
		//	functions that work with fields and properties	v
		
		#region MemberInfo functions
		
		public static bool CanSetValue(MemberInfo mi) {
			// Any field counts as settable, and a property counts only when it has a set accessor;
			// every other member kind, such as a method or event, returns false.
			switch (mi.MemberType) {
				case MemberTypes.Field: return true;
				case MemberTypes.Property: return ((PropertyInfo)mi).CanWrite;
			}
			return false;
		}

		public static bool CanGetValue(MemberInfo mi) {
			switch (mi.MemberType) {
				case MemberTypes.Field: return true;
				case MemberTypes.Property: return ((PropertyInfo)mi).CanRead;
			}
			return false;
		}

		public static Type GetMemberType(MemberInfo mi) {
			switch (mi.MemberType) {
				// Events report their handler delegate type, and any member that is not an event,
				// field or property gives null.
				case MemberTypes.Event: return ((EventInfo)mi).EventHandlerType;
				case MemberTypes.Field: return ((FieldInfo)mi).FieldType;
				case MemberTypes.Property: return ((PropertyInfo)mi).PropertyType;
			}
			return null;
		}

		public static object GetMemberValue(MemberInfo member, object obj) {
			if (member==null || obj==null) return null;	//	ill-formed
			// Exceptions from the field read or property getter are logged and turned into null. A
			// null result can therefore mean a null value, a member kind other than field or
			// property, or a failed read.
			try {
				switch (member.MemberType) {
					case MemberTypes.Field:
						return ((FieldInfo)member).GetValue(obj);
					case MemberTypes.Property:
						return ((PropertyInfo)member).GetValue(obj, null);
				}
			} catch(Exception e) {
				Debug.LogException(e);
			}
			return null;
		}

		public static void SetMemberValue(MemberInfo member, object obj, object value) {
			if (member==null || obj==null) return;	//	ill-formed
			// Failures such as a value of the wrong type are logged and swallowed, so the caller
			// gets no signal that the write did not happen.
			try {
				switch (member.MemberType) {
					case MemberTypes.Field:
						((FieldInfo)member).SetValue(obj, value);
						return;
					case MemberTypes.Property:
						((PropertyInfo)member).SetValue(obj, value, null);
						return;
				}
			} catch(Exception e) {
				Debug.LogException(e);
			}
		}

		#endregion
		
		public static object GetFieldValue(object obj, string fieldName) {
			if (obj!=null) {
				Type t = obj.GetType();

				// GetField with only a name finds public fields, instance or static; a property, a
				// non-public field or a null obj all give null.
				FieldInfo f = t.GetField(fieldName);
				if (f!=null) {
					return f.GetValue(obj);
				}
			}
			return null;
		}
		
		/// <summary>
		/// Returns false only when o is of no handled type and its ToString text does not parse,
		/// and ret is then false. For example, v=true and o=2 give ret true, because any nonzero
		/// int counts as true.
		/// </summary>
		public static bool TryCompareTo(bool v, object o, out bool ret) {
			var t = o.GetType();
			if (t==typeof(bool)) {
				ret = (v == (bool)o);
			} else if (t==typeof(int)) {
				ret = (v == ((int)o!=0));
			} else if (t==typeof(float)) {
				ret = (v == ((float)o!=0));
			} else {
				bool res = false;
				if (Boolean.TryParse(o.ToString(), out res)) {
					ret = (v == res);
				} else {
					ret = false;
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// A float is truncated toward zero before the comparison, so v=3 and o=3.9f give ret true.
		/// </summary>
		public static bool TryCompareTo(int v, object o, out bool ret) {
			var t = o.GetType();
			if (t==typeof(int)) {
				ret = (v == (int)o);
			} else if (t==typeof(float)) {
				ret = (v == (int)((float)o));
			} else if (t==typeof(bool)) {
				ret = (v == ((bool)o ? 1 : 0));
			} else {
				int res = 0;
				if (Int32.TryParse(o.ToString(), out res)) {
					ret = (v == res);
				} else {
					ret = false;
					return false;
				}
			}
			return true;
		}
		/// <summary>
		/// ret holds the sign from CompareTo, negative when v is smaller. On failure ret is 0, the
		/// same as an equal result, so check the return value first.
		/// </summary>
		public static bool TryCompareTo(int v, object o, out int ret) {
			var t = o.GetType();
			if (t==typeof(int)) {
				ret = v.CompareTo((int)o);
			} else if (t==typeof(float)) {
				ret = v.CompareTo((int)((float)o));
			} else if (t==typeof(bool)) {
				ret = v.CompareTo((bool)o ? 1 : 0);
			} else {
				int res = 0;
				if (Int32.TryParse(o.ToString(), out res)) {
					ret = v.CompareTo(res);
				} else {
					ret = 0;
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// An int is widened to float before the == test, and other types are parsed from their
		/// ToString text with Single.TryParse.
		/// </summary>
		public static bool TryCompareTo(float v, object o, out bool ret) {
			var t = o.GetType();
			if (t==typeof(float)) {
				ret = (v == (float)o);
			} else if (t==typeof(int)) {
				ret = (v == (int)o);
			} else if (t==typeof(bool)) {
				ret = (v == ((bool)o ? 1.0f : 0.0f));
			} else {
				float res = 0;
				if (Single.TryParse(o.ToString(), out res)) {
					ret = (v == res);
				} else {
					ret = false;
					return false;
				}
			}
			return true;
		}
		public static bool TryCompareTo(float v, object o, out int ret) {
			var t = o.GetType();
			if (t==typeof(float)) {
				ret = v.CompareTo((float)o);
			} else if (t==typeof(int)) {
				ret = v.CompareTo((float)((int)o));
			} else if (t==typeof(bool)) {
				ret = v.CompareTo((bool)o ? 1.0f : 0.0f);
			} else {
				float res = 0;
				if (Single.TryParse(o.ToString(), out res)) {
					ret = v.CompareTo(res);
				} else {
					ret = 0;
					return false;
				}
			}
			return true;
		}
		
		/// <summary>
		/// Ints and floats are compared as UTF-16 code units, so v='A' and o=65 give ret true.
		/// Other types go through ToString and Char.TryParse, which accepts only a one-character
		/// string, so a bool, whose text is "True", fails.
		/// </summary>
		public static bool TryCompareTo(char v, object o, out bool ret) {
			var t = o.GetType();
			if (t==typeof(char)) {
				ret = (v == (char)o);
			} else if (t==typeof(int)) {
				ret = (v == (ushort)((int)o));
			} else if (t==typeof(float)) {
				ret = (v == (ushort)((float)o));
			} else {
				char res = '\0';
				if (Char.TryParse(o.ToString(), out res)) {
					ret = (v == res);
				} else {
					ret = false;
					return false;
				}
			}
			return true;
		}
		public static bool TryCompareTo(char v, object o, out int ret) {
			var t = o.GetType();
			if (t==typeof(char)) {
				ret = v.CompareTo((char)o);
			} else if (t==typeof(int)) {
				// An int is cast straight to char here, while a float below is first truncated to
				// ushort.
				ret = v.CompareTo((char)((int)o));
			} else if (t==typeof(float)) {
				ret = v.CompareTo((char)((ushort)((float)o)));
			} else {
				char res = '\0';
				if (Char.TryParse(o.ToString(), out res)) {
					ret = v.CompareTo(res);
				} else {
					ret = 0;
					return false;
				}
			}
			return true;
		}

		/// <summary>
		/// Unlike TryCompareTo, a byte is also accepted and converted directly. Text goes through
		/// Boolean.TryParse, which leaves b false when it fails.
		/// </summary>
		public static bool TryGetBool(object a, out bool b) {
			b = false;
			if (a.GetType()==typeof(bool)) {
				b = (bool)a;
			} else if (a.GetType()==typeof(int)) {
				b = ((int)a!=0);
			} else if (a.GetType()==typeof(float)) {
				b = ((float)a!=0);
			} else if (a.GetType()==typeof(byte)) {
				b = ((byte)a!=0);
			} else if (!Boolean.TryParse(a.ToString(), out b)) {
				return false;
			}
			return true;
		}
		
		public static bool TryGetInt(object a, out int b) {
			b = 0;
			if (a.GetType()==typeof(int)) {
				b = (int)a;
			} else if (a.GetType()==typeof(float)) {
				// The cast truncates toward zero, so -2.7f gives -2.
				b = (int)((float)a);
			} else if (a.GetType()==typeof(bool)) {
				b = ((bool)a ? 1 : 0);
			} else if (a.GetType()==typeof(byte)) {
				b = (byte)a;
			} else if (!Int32.TryParse(a.ToString(), out b)) {
				return false;
			}
			return true;
		}
		
		public static bool TryGetFloat(object a, out float b) {
			b = 0.0f;
			if (a.GetType()==typeof(float)) {
				b = (float)a;
			} else if (a.GetType()==typeof(int)) {
				b = (int)a;
			} else if (a.GetType()==typeof(bool)) {
				b = ((bool)a ? 1.0f : 0.0f);
			} else if (a.GetType()==typeof(byte)) {
				// A byte is widened to its value from 0 to 255, so (byte)200 gives 200.0f.
				b = (byte)a;
			} else if (!Single.TryParse(a.ToString(), out b)) {
				return false;
			}
			return true;
		}

		/// <summary>
		/// Extra components are dropped: Vector2 keeps x and y of a vector or Rect, and r and g of
		/// a Color. Any other type returns false with b left at zero.
		/// </summary>
		public static bool TryGetVector2(object a, out Vector2 b) {
			b = Vector2.zero;
			if (a.GetType()==typeof(Vector2)) {
				b = (Vector2)a;
			} else if (a.GetType()==typeof(Vector3)) {
				var av = ((Vector3)a);
				b = new Vector2(av.x,av.y);
			} else if (a.GetType()==typeof(Vector4)) {
				var av = ((Vector4)a);
				b = new Vector2(av.x,av.y);
			} else if (a.GetType()==typeof(Rect)) {
				var av = ((Rect)a);
				b = new Vector2(av.x,av.y);
			} else if (a.GetType()==typeof(Color)) {
				var av = ((Color)a);
				b = new Vector2(av.r,av.g);
			} else {
				return false;
			}
			return true;
		}

		public static bool TryGetVector3(object a, out Vector3 b) {
			b = Vector3.zero;
			if (a.GetType()==typeof(Vector3)) {
				b = (Vector3)a;
			} else if (a.GetType()==typeof(Vector2)) {
				var av = ((Vector2)a);
				b = new Vector3(av.x,av.y);
			} else if (a.GetType()==typeof(Vector4)) {
				var av = ((Vector4)a);
				b = new Vector3(av.x,av.y,av.z);
			} else if (a.GetType()==typeof(Rect)) {
				var av = ((Rect)a);
				// A Rect maps x, y and width into the three components, and its height is dropped.
				b = new Vector3(av.x,av.y,av.width);
			} else if (a.GetType()==typeof(Color)) {
				var av = ((Color)a);
				b = new Vector3(av.r,av.g,av.b);
			} else {
				return false;
			}
			return true;
		}
		
		public static bool TryGetVector4(object a, out Vector4 b) {
			b = Vector4.zero;
			if (a.GetType()==typeof(Vector4)) {
				b = (Vector4)a;
			} else if (a.GetType()==typeof(Vector2)) {
				var av = ((Vector2)a);
				// Components that the source lacks become 0, so Vector2(1,2) gives (1,2,0,0).
				b = new Vector4(av.x,av.y);
			} else if (a.GetType()==typeof(Vector3)) {
				var av = ((Vector3)a);
				b = new Vector4(av.x,av.y,av.z);
			} else if (a.GetType()==typeof(Rect)) {
				var av = ((Rect)a);
				b = new Vector4(av.x,av.y,av.width,av.height);
			} else if (a.GetType()==typeof(Color)) {
				var av = ((Color)a);
				b = new Vector4(av.r,av.g,av.b,av.a);
			} else {
				return false;
			}
			return true;
		}
		
		public static bool TryGetRect(object a, out Rect b) {
			b = new Rect();
			if (a.GetType()==typeof(Rect)) {
				b = (Rect)a;
			} else if (a.GetType()==typeof(Vector2)) {
				var av = ((Vector2)a);
				// A Vector2 becomes a zero-sized rect at that position, and a Vector3's z becomes
				// the width.
				b = new Rect(av.x,av.y,0,0);
			} else if (a.GetType()==typeof(Vector3)) {
				var av = ((Vector3)a);
				b = new Rect(av.x,av.y,av.z,0);
			} else if (a.GetType()==typeof(Vector4)) {
				var av = ((Vector4)a);
				b = new Rect(av.x,av.y,av.z,av.w);
			} else if (a.GetType()==typeof(Color)) {
				var av = ((Color)a);
				b = new Rect(av.r,av.g,av.b,av.a);
			} else {
				return false;
			}
			return true;
		}
		
		public static bool TryGetColor(object a, out Color b) {
			// A failed conversion leaves b as Color.black, which has alpha 1, while conversions
			// from Vector2 and Vector3 set alpha to 0.
			b = Color.black;
			if (a.GetType()==typeof(Color)) {
				b = (Color)a;
			} else if (a.GetType()==typeof(Vector2)) {
				var av = ((Vector2)a);
				b = new Color(av.x,av.y,0,0);
			} else if (a.GetType()==typeof(Vector3)) {
				var av = ((Vector3)a);
				b = new Color(av.x,av.y,av.z,0);
			} else if (a.GetType()==typeof(Vector4)) {
				var av = ((Vector4)a);
				b = new Color(av.x,av.y,av.z,av.w);
			} else if (a.GetType()==typeof(Rect)) {
				var av = ((Rect)a);
				b = new Color(av.x,av.y,av.width,av.height);
			} else {
				return false;
			}
			return true;
		}


	}
}
