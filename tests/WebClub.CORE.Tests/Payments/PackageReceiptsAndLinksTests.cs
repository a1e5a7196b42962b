/*
 * Covers four smaller members classes: listing and reversing package receipts, loading a member
 * and the package breakup for a profile, fetching the SVCard charge code and method, and fetching
 * package discount details. Each test checks a table of the returned DataSet by name, along with
 * the parameters the named procedure received.
 */
using System.Collections.Generic;
using System.Data;
using WebClub.CORE.Members;
using Xunit;

namespace WebClub.CORE.Tests.Payments
{
    public class PackageReceiptsAndLinksTests
    {
        [Fact]
        public void PackageReceiptsAreListedForTheMemberAndPackage()
        {
            MemPkgReceipt LobjReceipts = new MemPkgReceipt { MEMBER_ID = "M1001", PKGID = "GYM" };
            DataSet LdsList = new DataSet();
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjReceipts.FetchBrwList(StandIn.ConfigPath, "P0001", ref LdsList, ref LsReturn, ref LsCatch));

            // The rows come back in a table named BrowserList.
            Assert.Equal("PK-501", LdsList.Tables["BrowserList"].Rows[0]["rec_no"]);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_member_fetchMemPkgReceipt");
            Assert.Equal("M1001", LobjCall["@member_id"]);
            Assert.Equal("GYM", LobjCall["@pkg_id"]);
        }

        [Fact]
        public void PackageReceiptsAreReversedFromXml()
        {
            PackageReversal LobjReversal = new PackageReversal { USER_CODE = "U05", TERM_ID = "T1" };
            PackageReversallList[] LarrRows =
            {
                new PackageReversallList { PKGID = "GYM", MEMBER_ID = "M1001", REC_NO = "PK-501" },
                new PackageReversallList { PKGID = "", MEMBER_ID = "M1001", REC_NO = "PK-502" }
            };
            string LsSeq = "", LsReturn = "", LsCatch = "";

            // Rows are sent as XML, and the procedure's sequence number comes back through LsSeq.
            Assert.True(LobjReversal.SavePkgReversal(StandIn.ConfigPath, "P0001", LarrRows, ref LsSeq, ref LsReturn, ref LsCatch));

            Assert.Equal("9101", LsSeq);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_member_save_Package_reversal");
            // Only the first row appears: the row with an empty PKGID is left out of the XML, and
            // the kept row is numbered 1.
            Assert.Equal("<main><Renewal><row><pkg_id>GYM</pkg_id><mem_id>M1001</mem_id><rec_no>PK-501</rec_no><row_id>1</row_id></row></Renewal></main>", LobjCall["@xml_Package"]);
            Assert.Equal("U05", LobjCall["@user_code"]);
        }

        [Fact]
        public void MemberPackageDetailsAndBreakupAreLoaded()
        {
            MemPackageLink LobjLink = new MemPackageLink { PROFILE_ID = 501, USER_ID = "U05" };
            DataSet LdsMember = new DataSet(), LdsPkg = new DataSet();
            string LsReturn = "", LsCatch = "";

            // Loading by PROFILE_ID fills NAME and MEMID; the numeric profile id reaches
            // @profile_id as text.
            Assert.True(LobjLink.LoadRecordOnLoad(StandIn.ConfigPath, "P0001", ref LdsMember, ref LsCatch));
            Assert.Equal("Asha Rao", LobjLink.NAME);
            Assert.Equal("M1001", LobjLink.MEMID);
            Assert.Equal("501", StandIn.LastCall("clb_member_fetchMemberPkgOnLoad")["@profile_id"]);

            // FetchBrwList reads MEMBER_ID, so it is copied from the loaded MEMID before the call.
            LobjLink.MEMBER_ID = LobjLink.MEMID;
            Assert.True(LobjLink.FetchBrwList(StandIn.ConfigPath, "P0001", ref LdsPkg, ref LsReturn, ref LsCatch));
            Assert.Equal("GYM", LdsPkg.Tables["PkgDtls"].Rows[0]["package_id"]);
            // Package rows and their facility breakup come back as two separately named tables.
            Assert.Equal("GY01", LdsPkg.Tables["BreakupPkgDtls"].Rows[0]["facility_id"]);
            Assert.Equal("M1001", StandIn.LastCall("clb_member_fetchMemberPkgdtls")["@memberid"]);
        }

        [Fact]
        public void StoredValueCardChargeCodeAndMethodAreFetched()
        {
            string LsChargeCode = "", LsMethod = "", LsCatch = "";

            // Unlike the other calls here, the member id comes before the property id, and both
            // results return through ref strings.
            Assert.True(new SVCard().GetSVCardPMChargeCode(StandIn.ConfigPath, "M1001", "P0001", ref LsChargeCode, ref LsMethod, ref LsCatch));

            Assert.Equal("SVC1", LsChargeCode);
            Assert.Equal("SVCD", LsMethod);
            Assert.Equal("M1001", StandIn.LastCall("clb_fetch_svcardpm_chargecode")["@member_id"]);
        }

        [Fact]
        public void PackageDiscountDetailsAreFetched()
        {
            MemDiscountTemp LobjDiscount = new MemDiscountTemp { PKGID = "GYM" };
            DataSet LdsDiscount = new DataSet();
            string LsReturn = "", LsCatch = "";

            Assert.True(LobjDiscount.FetchBrwList(StandIn.ConfigPath, "P0001", ref LdsDiscount, ref LsReturn, ref LsCatch));

            Assert.Equal("10", LdsDiscount.Tables["PkgDtls"].Rows[0]["discount"]);
            // The breakup table holds exactly one row for this package.
            Assert.Single(LdsDiscount.Tables["BreakupPkgDtls"].Rows);
            Dictionary<string, string> LobjCall = StandIn.LastCall("clb_member_fetchdiscountdtls");
            Assert.Equal("GYM", LobjCall["@packg_id"]);
            // The property argument reaches @propertyid, beside the package id in @packg_id.
            Assert.Equal("P0001", LobjCall["@propertyid"]);
        }
    }
}
