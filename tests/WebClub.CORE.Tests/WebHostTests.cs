using Xunit;

namespace WebClub.CORE.Tests
{
    public class WebHostTests
    {
        [Fact]
        public void ErrorCodesBecomeTheResourceFileTexts()
        {
            string LsMessage = WebHost.Run(() => new CommonFunctions().SetErrorResources(new[] { "032", "363", "999" }, "N", true, "asha.club", ""));

            Assert.Equal("Last name is required. The e-mail id asha.club is not valid. 999", LsMessage);
        }
    }
}
