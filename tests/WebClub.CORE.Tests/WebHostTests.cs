/*
 * Runs CommonFunctions.SetErrorResources inside WebHost's ASP.NET domain, where
 * HttpContext.Current exists. The asserts show each code's resource text with its values filled
 * in. Code 999 has no text and is emitted as the code itself.
 */
using Xunit;

namespace WebClub.CORE.Tests
{
    public class WebHostTests
    {
        [Fact]
        public void ErrorCodesBecomeTheResourceFileTexts()
        {
            string LsMessage = WebHost.Run(() => new CommonFunctions().SetErrorResources(new[] { "032", "363", "999" }, "N", true, "asha.club", ""));
            string LsLinked = WebHost.Run(() => new CommonFunctions().SetErrorResources(new[] { "220" }, "N", true, "Card E2003412AB01", "M0101"));

            Assert.Equal("Last name is required. The e-mail id asha.club is not valid. 999", LsMessage);
            Assert.Equal("Card E2003412AB01 is already linked to member M0101. ", LsLinked);
        }
    }
}
