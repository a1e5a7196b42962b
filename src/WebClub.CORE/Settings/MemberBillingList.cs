/*
 * Carries one row of billing-period numbers for MemberBilling's XML generators. Each generator
 * reads only the group of properties that matches the array the row was passed in, so the other
 * groups go unused for that row.
 */
using System.Data.SqlClient;
using WebClub.DAL;

namespace WebClub.CORE.Settings
{
    public class MemberBillingList
    {
        /// <summary>
        /// Every field is an int that defaults to 0, so a row whose day or month was never set is
        /// written to the XML as 0 rather than left out.
        /// </summary>
        private int LsFPeriod_No;

        private int LsFPerido_Day;

        private int LsFMonth_No;

        private int LsWPeriod_No;

        private int LsWPerido_Day;

        private int LsMPeriod_No;

        private int LsMPerido_Day;

        private int LsQPeriod_Mnth;

        private int LsQPerido_Day;

        private int LsHPeriod_Mnth;

        private int LsHPerido_Day;

        private int LsYPeriod_Mnth;

        private int LsYPerido_Day;

        public MemberBillingList()
        {
        }

        /// <summary>
        /// Read together with FPERIOD_DAY and FMONTH_NO by GenerateFortXML as period_no, period_day
        /// and period_month.
        /// </summary>
        public int FPERIOD_NO
        {
            set { LsFPeriod_No = value; }
            get { return LsFPeriod_No; }
        }

        public int FPERIOD_DAY
        {
            set { LsFPerido_Day = value; }
            get { return LsFPerido_Day; }
        }

        public int FMONTH_NO
        {
            set { LsFMonth_No = value; }
            get { return LsFMonth_No; }
        }

        /// <summary>
        /// Read with WPERIOD_DAY by GenerateWeeklyXML; the weekly row has no month.
        /// </summary>
        public int WPERIOD_NO
        {
            set { LsWPeriod_No = value; }
            get { return LsWPeriod_No; }
        }

        public int WPERIOD_DAY
        {
            set { LsWPerido_Day = value; }
            get { return LsWPerido_Day; }
        }

        /// <summary>
        /// Read with MPERIOD_DAY for monthly rows, written as period_no.
        /// </summary>
        public int MPERIOD_NO
        {
            set { LsMPeriod_No = value; }
            get { return LsMPeriod_No; }
        }

        public int MPERIOD_DAY
        {
            set { LsMPerido_Day = value; }
            get { return LsMPerido_Day; }
        }

        /// <summary>
        /// Quarterly, half-yearly and yearly rows use a month value in place of a period number,
        /// written as period_month.
        /// </summary>
        public int QPERIOD_MNTH
        {
            set { LsQPeriod_Mnth = value; }
            get { return LsQPeriod_Mnth; }
        }

        public int QPERIOD_DAY
        {
            set { LsQPerido_Day = value; }
            get { return LsQPerido_Day; }
        }

        public int HPERIOD_MNTH
        {
            set { LsHPeriod_Mnth = value; }
            get { return LsHPeriod_Mnth; }
        }

        public int HPERIOD_DAY
        {
            set { LsHPerido_Day = value; }
            get { return LsHPerido_Day; }
        }

        public int YPERIOD_MNTH
        {
            set { LsYPeriod_Mnth = value; }
            get { return LsYPeriod_Mnth; }
        }

        public int YPERIOD_DAY
        {
            set { LsYPerido_Day = value; }
            get { return LsYPerido_Day; }
        }
    }
}
