/*
 * Named string constants shared across WebClub.CORE, mostly report and log identifiers. Some are
 * short coded identifiers and others are readable names. Because they are const, each value is
 * copied into calling code at compile time, so changing one requires rebuilding every project that
 * uses it.
 */
namespace WebClub.CORE
{
    /// <summary>
    /// Static with only const members, so it is never instantiated. Values are referenced as, for
    /// example, Constants.MEMBERINFO.
    /// </summary>
    public static class Constants
    {
        public const string RENEWALSTATUSLOG = "RenewalStatusLog";
        public const string MEMBERSHIPTYPE = "RPMT00"; 
        public const string APPLICATIONDETAILS = "RPAL00";
        public const string PAYMENTSUMMARY = "paymentSummary";
        public const string MEMBERINFO = "RPMI00";
        public const string MEMBERPACKAGEINFO = "RPMPK0";
        public const string TOPSPENDER = "RPTS00";

        public const string MEMBERDETAILS = "RPMR00";
        public const string MEMBERSHIPEEXPIRY = "MembershipExpiry"; 
        public const string MEMBERSHIPREVENUE = "RPRR00";
        public const string MEMBERLEDGER = "RPML00";
        public const string MEMBERRECONSILATIONLIST = "RPRM00";
        public const string MEMBERVISIT = "RPMV00";
        public const string MEMBERSHIPRENEWALSTATUSSENT = "MembershipRenewalStatusSent";
        public const string MEMBERSHIPSUBSCRIPTIONINVOICE = "MembershipSubscriptionInvoice";
        public const string FACILITYMASTER = "FacilityTemplate";
        public const string PACKAGEMASTER = "PackageMaster";
        public const string ARREPORT = "RPARLOG";
        public const string GLREPORT = "RPGLLOG"; 
        public const string ADUITREPORT = "RPAT00";
        public const string USERACTIVITYLOG = "UserActivityStatusLog";
        public const string MEMBERPAKAGEUSAGE = "MemberPackageUsage";
        public const string MEMBERVISITSUMMARY = "MIMV00SM";
        public const string MEMBERREVENUESUMMARY = "MIMR00SM";
        public const string MEMBERVISITSGRAPHICALSOURCE = "MIMV00SMG";
        public const string MEMBERREVENUEGRAPHICALSOURCE = "MIMR00SMG";
        public const string FLASHREPORT = "RPFR00MS";
        public const string MEMBERPACKAGESOLD = "MemberPackageSold";
        public const string DEMOGRAPHICREPORT = "RPDR00";
        public const string MEMBERSHIPSTATUSCHANGELOG = "MembershipStatusChangeLog";
        public const string SUSPECIOUSMEMBERSHIPSTATUS = "Suspeciousmembershipstatus";
        public const string VISITORLIST = "VisitorList";
        public const string MEMBERSTATEMENT = "RPMM00";
        public const string SECURITYDEPOSIT = "RPSD00";
    }
}
