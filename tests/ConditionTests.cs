/*
 * Checks plyCondition.Run on single conditions: how its result joins the value passed in, how null
 * sides compare, and how B is taken as A's type before comparing. Pairs that cannot be compared
 * return false and log why.
 */
using UnityEngine;
using Xunit;

namespace cyveTra.Tests
{
	public class ConditionTests
	{
		/// <summary>
		/// aType and bType 0 make both sides static, so they are read from aVal and bVal.
		/// </summary>
		static plyCondition Static(object a, int op, object b, int combine = 0)
		{
			plyCondition c = new plyCondition { aType = 0, bType = 0, op = op, combine = combine };
			c.aVal.SetValue(a);
			c.bVal.SetValue(b);
			return c;
		}

		[Fact]
		public void CombinesWithAndOr()
		{
			// combine 0 ands the result with the value passed to Run, and combine 1 ors it: op 1
			// fails on 1 and 1, yet with combine 1 and true passed in the run still passes.
			Assert.True(Static(1, 0, 1).Run(true));
			Assert.False(Static(1, 0, 1).Run(false));
			Assert.True(Static(1, 1, 1, 1).Run(true));
			Assert.True(Static(1, 0, 1, 1).Run(false));
			Assert.False(Static(1, 1, 1, 1).Run(false));
		}

		[Fact]
		public void NullSidesOnlyCompareForEquality()
		{
			// A dynamic side with no provider named gives null.
			plyCondition c = new plyCondition();
			Assert.True(c.Run(true));
			// Two nulls are equal, not unequal, and ordering them logs NULL.
			c.op = 1;
			Assert.False(c.Run(true));
			c.op = 2;
			string log = Scene.Log(() => Assert.False(c.Run(true)));
			Assert.Contains("NULL", log);
		}

		[Fact]
		public void ComparesByTypeOfA()
		{
			// Either side a string: both compare as text.
			Assert.True(Static("10", 2, "9").Run(true));
			Assert.True(Static(5, 0, "5").Run(true));
			// B is converted to A's type, so 3.9 becomes the int 3, and op 5 holds for 3 and 3.
			Assert.True(Static(3, 5, 3.9f).Run(true));
			Assert.True(Static(2.5f, 4, 2).Run(true));
			Assert.True(Static(true, 0, 1).Run(true));
			// The Vector2 becomes a Vector3 with z 0, so it equals A.
			Assert.True(Static(new Vector3(1, 2, 0), 0, new Vector2(1, 2)).Run(true));
			Assert.True(Static(new Color(1, 0, 0, 1), 1, Color.white).Run(true));
			GameObject go = Scene.Make("compared");
			Assert.True(Static(go, 0, go).Run(true));

			string log = Scene.Log(() => {
				Assert.False(Static(true, 2, false).Run(true));
				Assert.False(Static(go, 4, go).Run(true));
				// Bools and objects cannot be ordered, and a Vector2 cannot become an int; each
				// failure logs A's type.
				Assert.False(Static(4, 0, new Vector2(4, 0)).Run(true));
			});
			Assert.Contains("Boolean type", log);
			Assert.Contains("UnityObject type", log);
			Assert.Contains("Integer type", log);
		}

		[Fact]
		public void RejectsATypeItCannotCompare()
		{
			TestProvider p = Scene.Provider("uncomparable");
			// plyMetaData rejects a double, so this value reaches the side through a provider, and
			// Run has no way to compare it.
			p.values["d"] = 2.0;
			plyCondition c = new plyCondition { aVar = Scene.ValueOf(p, "d"), bType = 0 };
			c.bVal.SetValue(2);
			string log = Scene.Log(() => Assert.False(c.Run(true)));
			Assert.Contains("Could not compare [System.Double]", log);
		}
	}
}
