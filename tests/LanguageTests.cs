/*
 * Tests the Languages singleton, which switches between default, defined and unknown languages and
 * notifies listeners, and tests how LanguagesAsset hands out string ids.
 */
using Xunit;

namespace cyveTra.Tests
{
	public class LanguageTests
	{
		[Fact]
		public void LanguagesLoadSwitchAndNotify()
		{
			Languages languages = Languages.Instance;
			int told = 0;
			// Counts notifications: all three SetActiveLanguage calls below, including the failing
			// "xx", notify.
			languages.RegisterLanguageChangeListener(() => told++);

			Assert.True(languages.HasLanguagesDefined);
			Assert.Equal(new[] { "fr" }, languages.DefinedLanguages);
			Assert.True(languages.SetActiveLanguage("Default"));
			Assert.Equal("Hello", languages.GetString(1));
			Assert.Equal("", languages.GetString(0));
			Assert.True(languages.ActiveLanguageIsDefault);

			Assert.True(languages.SetActiveLanguage("fr"));
			Assert.Equal("Bonjour", languages.GetString(1));
			Assert.Equal("", languages.GetString(2));

			string log = Scene.Log(() => Assert.False(languages.SetActiveLanguage("xx")));
			Assert.Contains("[xx]", log);
			Assert.Equal("", languages.GetString(1));
			Assert.False(languages.ActiveLanguageIsDefault);
			Assert.Equal(3, told);
			// Resets the shared singleton for later tests.
			languages.SetActiveLanguage(null);
		}

		[Fact]
		public void GetStringIdHandsOutNewIdsAndKeepsGivenOnes()
		{
			LanguagesAsset asset = new LanguagesAsset();
			Assert.Equal(1, asset.GetStringId(0));
			Assert.Equal(2, asset.GetStringId(-1));
			Assert.Equal(7, asset.GetStringId(7));
			// Ids 0 and -1 get 1 and 2; the given 7 leaves the counter at 3.
			Assert.Equal(3, asset.nextStringId);
		}
	}
}
