using BriveTor.ASM.Common.Web;
using Xunit;

namespace LanroNia.Tests
{
    // The web spider treats a page reached with an anchor or a trailing slash as the page it has already seen.
    public class UrlComparerTests
    {
        [Fact]
        public void AnchorsAndTrailingSlashesNameTheSamePage()
        {
            var comparer = new UrlComparer();
            // The anchor and the trailing slash are both dropped before the urls are compared.
            Assert.True(comparer.Equals("http://localhost/app/page.aspx#top", "http://localhost/app/page.aspx/"));
            Assert.Equal(0, comparer.Compare("http://localhost/app/", "http://localhost/app"));
            // Different pages stay different.
            Assert.False(comparer.Equals("http://localhost/app/a.aspx", "http://localhost/app/b.aspx"));
        }
    }
}
