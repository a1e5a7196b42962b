/*
 * Data shapes for other-club records. A response wrapper carries an error flag, a message and one
 * club record. A base class holds the club fields, all as strings. Two subclasses extend it: one
 * adds a short name and audit fields, and the other adds a freeze flag for saving.
 */
using System;

namespace WebClub.CORE.Settings
{
    /// <summary>
    /// Result of a request for other club data
    /// </summary>
    public class OtherClubResponse
    {
        public bool isError { get; set; }

        public String errorMsg { get; set; }

        public OtherClubMasterData info { get; set; }
    }


    public class OtherClubMasterDataBase
    {
        //Inputs
        public String PropertyId { get; set; }
        public String ClubId { get; set; }
        public String ClubName { get; set; }
        public String Address { get; set; }
        public String City { get; set; }
        public String StateCode { get; set; }
        public String CountryCode { get; set; }
        public String PinCode { get; set; }
        public String ClubVisitRestriction { get; set; }
        public String WeeklyVisits { get; set; }
        public String MonthlyVisits { get; set; }
        public String YearlyVisits { get; set; }
        public String WkndVisitAllowed { get; set; }
        public String WeeklyWkndVisits { get; set; }
        public String MonthlyWkndVisits { get; set; }
        public String YearlyWkndVisits { get; set; }
    }

    public class OtherClubMasterData : OtherClubMasterDataBase
    {
        //Inputs
        public String ClubName_Short { get; set; }

        public String CreatedBy { get; set; }
        public String CreatedOn { get; set; }
        public String ModifiedBy { get; set; }
        public String ModifiedOn { get; set; }
        public String FrozenBy { get; set; }
        public String FrozenOn { get; set; }
    }

    /// <summary>
    /// OtherCLUBMaster.SaveRecord reads this type. Its visit counts go to integer parameters, with
    /// null or empty text becoming 0.
    /// </summary>
    public class OtherClubMasterDataDTO : OtherClubMasterDataBase
    {
        public String IsFrozen { get; set; }
    }
}
