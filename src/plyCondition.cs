using System;
using cyveTra;
using UnityEngine;

namespace cyveTra
{
    /// <summary>
    /// Represents a conditional statement that is combined with an accumulated result (AND or OR).
    /// </summary>
    [Serializable]
    public class plyCondition
    {
        /// <summary>
        /// The type of A and B comparison sides.
        /// </summary>
        public int aType = 1; // 0 == Static, 1 == Dynamic
        public int bType = 1;
        
        /// <summary>
        /// How to combine this condition with the accumulator.
        /// </summary>
        public int combine = 0; // 0 == AND, 1 == OR

        /// <summary>
        /// For static conditionals.
        /// </summary>
        public plyMetaData aVal = new plyMetaData();
        public plyMetaData bVal = new plyMetaData();
        
        /// <summary>
        /// For dynamic conditionals.
        /// </summary>
        public plyDataObject aVar = new plyDataObject();
		public plyDataObject bVar = new plyDataObject();
		
		/// <summary>
		/// The operation used to compare this sides values.
		/// </summary>
        public int op; // 0 ==, 1 !=, 2 <, 3 <=, 4 >, 5 >=

        /// <summary>
        /// Creates a copy of this condition.
        /// </summary>
        /// <returns></returns>
        public plyCondition Copy()
        {
            plyCondition t = new plyCondition();
            t.aType = aType;
            t.bType = bType;
            t.aVal = aVal.Copy();
            t.bVal = bVal.Copy();
            t.aVar = aVar.Copy();
            t.bVar = bVar.Copy();
			t.combine = combine;
			t.op = op;
            return t;
        }
        
	    /// <summary>
	    /// res is the accumulated result from earlier conditions. Both sides are always evaluated,
	    /// with no short-circuit, so dynamic providers are queried even when the outcome is already
	    /// decided.
	    /// </summary>
	    public bool Run(bool res)
	    {
		    bool condRes = false;
		    object valA = aType == 0 ? aVal.GetValue() : aVar.GetValue();
		    object valB = bType == 0 ? bVal.GetValue() : bVar.GetValue();

		    // With a null side, only == and != are meaningful; they compare references, so two
		    // nulls are equal.
		    if (valA == null || valB == null )
		    {
				if(op == 0)
				{
					condRes = (valA == valB);
				}
				else if (op == 1)
				{
					condRes = (valA != valB);
				}
				else
				{
					condRes = false;
					Debug.LogError("Could not compare A to B, using the selected comparison operator as one of the values where NULL.");
				}
		    }
		    else
		    {
			    condRes = Compare(valA, valB);												
		    }
			
			// Combine with the accumulated result.
			if (combine == 0) // AND
			{
				// For AND, a false accumulator stays false.
				res = (res) ? condRes : false;
			}
			else if (combine == 1)
			{
				// For OR, a true accumulator stays true.
				res = (res) ? true : condRes;
			}
			// An unknown combine value leaves the accumulator unchanged and drops this condition's
			// result.
			return res;
	    }
        
        /// <summary>
        /// Perform comparison between two objects.
        /// </summary>
        /// <param name="a">LHS</param>
        /// <param name="b">RHS</param>
        /// <returns>true, if the condition equals true!</returns>
        private bool Compare(object a, object b)
        {
			Type aType = a.GetType();
			Type bType = b.GetType();
			Type baseType;
			
			// .. for unity objects
			baseType = typeof(UnityEngine.Object);
			// Unity objects are compared with Unity's equality operators. A destroyed object
			// therefore compares equal to null.
			if(baseType.IsAssignableFrom(aType) || baseType.IsAssignableFrom(bType))
			{
				if(op == 0) return (a == b);
				if(op == 1) return (a != b);
				
				Debug.Log("Can't use this comparison operator on a UnityObject type.");
				return false;
			}
			// .. for strings
            baseType = typeof(string);
			// If either side is a string, both are compared as text with culture-sensitive
			// ordering. For example, "10" < "9" is true.
			if(aType == baseType || bType == baseType)
			{
                int result;
                result = a.ToString().CompareTo(b.ToString());

				if(op == 0) return (result == 0);
				if(op == 1) return (result != 0);
				if(op == 2) return (result < 0);
				if(op == 3) return (result <= 0);
				if(op == 4) return (result > 0);
				if(op == 5) return (result >= 0);
			}
			
			// check common base types

			// *** Bool
			bool convertRes = false;
			// Dispatch goes by A's type only. B is converted to that type, or the comparison
			// fails.
			if(aType == typeof(bool))
			{
				// Ops above 1 are the ordering operators, which are rejected here for booleans.
				if(op > 1) // <, >, =< and => make no sense on a bool
				{
					Debug.Log("Can't use this comparison operator on a Boolean type.");
					return false;
				}
				
				if(plyReflectionUtil.TryCompareTo((bool)a, b, out convertRes) == false )
				{
					Debug.Log("Could not compare value 2 to a Boolean type (value 1).");
					return false;
				}
				
				if(op == 0) return convertRes;
				if(op == 1) return (convertRes == false);
			}
			
			// *** Int
			if ( aType == typeof(int) )
			{
				int oka = (int)a;
				int valBToInt = 0;
		
				if(plyReflectionUtil.TryGetInt(b, out valBToInt ) == false)
				{
					Debug.Log("Could not compare value 2 to an Integer type (value 1).");
					return false;
				}
				
				if(op == 0) return (oka == valBToInt);
				if(op == 1) return (oka != valBToInt);
				if(op == 2) return (oka < valBToInt);
				if(op == 3) return (oka <= valBToInt);
				if(op == 4) return (oka > valBToInt);
				if(op == 5) return (oka >= valBToInt);
			}
			
			// *** Float
			if(aType == typeof(float))
			{
				float oka = (float)a;
				float okb = 0;
				if(plyReflectionUtil.TryGetFloat(b, out okb) == false)
				{
					Debug.Log("Could not compare value 2 to an Float type (value 1).");
					return false;
				}
				
				if(op == 0) return (oka == okb);
				if(op == 1) return (oka != okb);
				if(op == 2) return (oka < okb);
				if(op == 3) return (oka <= okb);
				if(op == 4) return (oka > okb);
				if(op == 5) return (oka >= okb);
			}
			
			// *** Vector2
			if(aType == typeof(Vector2))
			{
				if(op > 1) // <, >, =< and => make no sense on this type
				{
					Debug.Log("Can't use this comparison operator on a Vector2 type.");
					return false;
				}
				
				Vector2 okA = (Vector2)a;
				
				Vector2 okB = Vector2.zero;
				if(plyReflectionUtil.TryGetVector2(b, out okB) == false )
				{
					Debug.Log("Could not compare value 2 to an Vector2 type (value 1).");
					return false;
				}
				
				if(op == 0) return (okA == okB);
				if(op == 1) return (okA != okB);
			}
			
			// *** Vector3
			if(aType == typeof(Vector3))
			{
				if(op > 1) // <, >, =< and => make no sense on this type
				{
					Debug.Log("Can't use this comparison operator on a Vector3 type.");
					return false;
				}
				
				Vector3 okA = (Vector3)a;
				
				Vector3 okB = Vector3.zero;
				if(plyReflectionUtil.TryGetVector3(b, out okB) == false )
				{
					Debug.Log("Could not compare value 2 to an Vector3 type (value 1).");
					return false;
				}
				
				if(op == 0) return (okA == okB);
				if(op == 1) return (okA != okB);
			}
			
			// *** Vector4
			if(aType == typeof(Vector4))
			{
				if(op > 1) // <, >, =< and => make no sense on this type
				{
					Debug.Log("Can't use this comparison operator on a Vector4 type.");
					return false;
				}
				
				Vector4 okA = (Vector4)a;
				
				Vector4 okB = Vector4.zero;
				if(plyReflectionUtil.TryGetVector4(b, out okB) == false )
				{
					Debug.Log("Could not compare value 2 to an Vector4 type (value 1).");
					return false;
				}
				
				if(op == 0) return (okA == okB);
				if(op == 1) return (okA != okB);
			}
			
			// *** Rect
			if(aType == typeof(Rect))
			{
				if(op > 1) // <, >, =< and => make no sense on this type
				{
					Debug.Log("Can't use this comparison operator on a Rect type.");
					return false;
				}
				
				Rect okA = (Rect)a;
				
				Rect okB;
				if(plyReflectionUtil.TryGetRect(b, out okB) == false )
				{
					Debug.Log("Could not compare value 2 to an Rect type (value 1).");
					return false;
				}
				
				if(op == 0) return (okA == okB);
				if(op == 1) return (okA != okB);
			}
			
			// *** Color
			if(aType == typeof(Color))
			{
				if(op > 1) // <, >, =< and => make no sense on this type
				{
					Debug.Log("Can't use this comparison operator on a Color type.");
					return false;
				}
				
				Color okA = (Color)a;
				
				Color okB;
				if(plyReflectionUtil.TryGetColor(b, out okB) == false )
				{
					Debug.Log("Could not compare value 2 to an Color type (value 1).");
					return false;
				}
				
				if(op == 0) return (okA == okB);
				if(op == 1) return (okA != okB);
			}
			
			// This is reached for types without a branch and also for an op value above 5.
			Debug.Log(string.Format("Could not compare [{0}] to [{1}]", aType, bType));
			
            return false;
        }
    }
}
