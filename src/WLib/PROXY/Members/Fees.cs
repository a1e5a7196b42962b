/*
 * Holds one membership fee entry: a fee type, an amount kept as text, and an issue date.
 */
using System;

namespace WebClub.CORE.Members
{
    /// <summary>
    /// CLass to Handle Membership Fees
    /// </summary> 
    public class Fees
    {
        #region Private Variables
        private string LsFeeType = string.Empty;
        private string LsAmount = string.Empty;
        /// <summary>
        /// Each new instance parses a fixed date string with Convert.ToDateTime, so ISSUE_DATE
        /// holds that value until a caller sets it.
        /// </summary>
        private DateTime LsDate = Convert.ToDateTime("01Jan1900");
        #endregion

        #region public Variables
        public string FEE_TYPE { get { return LsFeeType; } set { LsFeeType = value; } }
        public string AMOUNT { get { return LsAmount; } set { LsAmount = value; } }
        public DateTime ISSUE_DATE { get { return LsDate; } set { LsDate = value; } }
        #endregion
    }
}
