/*
 * Checks FreeAccess in two ways: loading the department description for a slip, and saving a
 * free-access entry. The save returns a slip number, a print flag, a system date and a mail body
 * filled from a template in the config folder's MailTemplates directory. Each test reads back what
 * the named procedure received through StandIn.LastCall, so the assertions cover both the
 * properties the object fills and the parameters it sends.
 */
using System;
using System.Collections.Generic;
using System.IO;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests.Payments
{
    public class FreeAccessTests
    {
        [Fact]
        public void DepartmentIsLoadedForTheSlip()
        {
            FreeAccess LobjAccess = new FreeAccess { DEPTID = "SW" };
            string LsCatch = "";

            Assert.True(LobjAccess.LoadFreeAccessOnLoad(StandIn.ConfigPath, "P0001", ref LsCatch));

            Assert.Equal("Swimming", LobjAccess.DEPTDESC);
            // DEPTID set before the call is what reaches @dept_code, while DEPTDESC is filled only
            // from the answer.
            Assert.Equal("SW", StandIn.LastCall("clb_member_fetchFreeAccessOnload")["@dept_code"]);
        }

        [Fact]
        public void SavedAccessGivesTheSlipFromTheTemplate()
        {
            FreeAccess LobjAccess = new FreeAccess { MEMBERID = "M1001", MEMBERCOUNT = 2, GUESTCOUNT = 1, MEMBERCHK = "Y", GUESTCHK = "Y", DEPTID = "SW", FacilityId = "POOL", TOKENNO = 14, BUSINESSDT = new DateTime(2026, 12, 10), USERID = "U07", MENUID = "MNU11" };
            string LsReturn = "", LsCatch = "";

            // The template folder is passed with a trailing separator appended, and LsCatch is
            // shown as the message if the save fails.
            Assert.True(LobjAccess.SaveFreeAccess(StandIn.ConfigPath, "P0001", Path.Combine(StandIn.ConfigPath, "MailTemplates") + Path.DirectorySeparatorChar, ref LsReturn, ref LsCatch), LsCatch);

            Assert.Equal("FA-12", LobjAccess.SLIPNO);
            Assert.Equal("Y", LobjAccess.ISPRINT);
            Assert.Equal(new DateTime(2026, 12, 10, 9, 30, 0), LobjAccess.SYSDATE);
            // The expected date is built with Convert.ToString so it follows the running culture,
            // and line endings are normalised to \n so the check holds on any platform.
            Assert.Equal("<html><body>\n<p>Member: M1001 Asha Rao</p>\n<p>Members: 2 for Pool</p>\n<p>Guests: 1 for Pool</p>\n<p>Date: " + Convert.ToString(new DateTime(2026, 12, 10, 9, 30, 0))
                + "</p>\n</body></html>", LobjAccess.MAILCONTENT.Replace(Environment.NewLine, "\n"));
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_member_saveFreeAccess");
            // Trim allows for trailing padding in the recorded member id; TOKENNO 14 and
            // MEMBERCOUNT 2 arrive as their decimal text.
            Assert.Equal("M1001", LobjCall["@member_id"].Trim());
            Assert.Equal("2", LobjCall["@member_count"]);
            Assert.Equal("14", LobjCall["@token_number"]);
            Assert.Equal("POOL", LobjCall["@facility_id"]);
        }
    }
}
