/*
 * Holds a named time period with start and end times, a freeze value, created/modified/frozen
 * audit values, a row number and a mode string. Each property reads or writes its private field
 * with no checks, so nothing here enforces that END_TIME follows START_TIME.
 */
using System;

namespace WebClub.CORE.Settings
{
    public class TimePeriod
    {
        /// <summary>
        /// Lsrow_no is an int that stays at its default of 0 until ROW_NUM is set.
        /// </summary>
        private int Lsrow_no;
        private string LsTimePeriodName = string.Empty;
        private string LsTimePeriodId = string.Empty;
        /// <summary>
        /// Convert.ToDateTime on a time-only string gives that time on the current date, so
        /// START_TIME and END_TIME default to midnight of the day the instance is created, not a
        /// fixed date.
        /// </summary>
        private DateTime LsStartTime = Convert.ToDateTime("00:00:00");
        private DateTime LsEndTime = Convert.ToDateTime("00:00:00");

        private string LsFreeze = string.Empty;
        private string LsCreatedBy = string.Empty;
        /// <summary>
        /// The audit dates are parsed from text with the current culture each time an instance is
        /// constructed, and all three start at the same fixed date.
        /// </summary>
        private DateTime LsCreatedOn = Convert.ToDateTime("01jan1900");
        private string LsModifiedBy = string.Empty;
        private DateTime LsModifiedOn = Convert.ToDateTime("01jan1900");
        private string LsFrozenBy = string.Empty;
        private DateTime LsFrozenOn = Convert.ToDateTime("01jan1900");

        private string Lsmode = string.Empty;

        public TimePeriod() { }

        public string TIME_PERIOD_ID
        {
            get { return LsTimePeriodId; }
            set { LsTimePeriodId = value; }
        }
        public string TIME_PERIOD_NAME
        {
            get { return LsTimePeriodName; }
            set { LsTimePeriodName = value; }
        }
        public DateTime START_TIME
        {
            get { return LsStartTime; }
            set { LsStartTime = value; }
        }
        public DateTime END_TIME
        {
            get { return LsEndTime; }
            set { LsEndTime = value; }
        }
        public string FREEZE
        {
            get { return LsFreeze; }
            set { LsFreeze = value; }
        }
        public string CREATED_BY
        {
            get { return LsCreatedBy; }
            set { LsCreatedBy = value; }
        }
        public DateTime CREATED_ON
        {
            get { return LsCreatedOn; }
            set { LsCreatedOn = value; }
        }
        public string MODIFED_BY
        {
            get { return LsModifiedBy; }
            set { LsModifiedBy = value; }
        }
        public DateTime MODIFIED_ON
        {
            get { return LsModifiedOn; }
            set { LsModifiedOn = value; }
        }
        public string FROZEN_BY
        {
            get { return LsFrozenBy; }
            set { LsFrozenBy = value; }
        }
        public DateTime FROZEN_ON
        {
            get { return LsFrozenOn; }
            set { LsFrozenOn = value; }
        }
        public string MODE
        {
            get { return Lsmode; }
            set { Lsmode = value; }
        }
        public int ROW_NUM
        {
            get { return Lsrow_no; }
            set { Lsrow_no = value; }
        }
    }
}
