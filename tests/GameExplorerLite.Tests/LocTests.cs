/*
 * Tests Loc: Resolve keeps an explicit "de" or "en" and turns "system" into a language from the UI
 * culture, and F fills a format string.
 */
using System.Globalization;
using Xunit;

namespace GameExplorerLite.Tests;

public class LocTests
{
    [Fact]
    public void Resolve_KeepsDeAndEn_OtherwiseFollowsUiLanguage()
    {
        // The culture is restored in finally, so later tests on this thread keep the original
        // culture even if an assertion fails.
        var saved = CultureInfo.CurrentUICulture;
        try
        {
            CultureInfo.CurrentUICulture = new CultureInfo("de-AT");
            Assert.Equal("en", Loc.Resolve("en"));
            Assert.Equal("de", Loc.Resolve("system"));
            // With a French UI culture, "system" is expected to fall back to "en".
            CultureInfo.CurrentUICulture = new CultureInfo("fr-FR");
            Assert.Equal("de", Loc.Resolve("de"));
            Assert.Equal("en", Loc.Resolve("system"));
        }
        finally { CultureInfo.CurrentUICulture = saved; }
    }

    [Fact]
    public void F_FillsGermanFormat()
    {
        Assert.Equal("3 Tage", Loc.F("{0} Tage", 3));
    }
}
