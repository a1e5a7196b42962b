/*
 * Holds one summary line of front-office charge postings: an account id stored as a double, a
 * transaction count, debit and credit totals, and a transaction date. Each value sits in a private
 * field behind a get/set property with no checks, and the numeric values start at zero.
 */
namespace WebClub.CORE.Others
{
    public class FrontOfficeChargePostingEnquiry
    {
        private double Lsaccount_Id = 0;
        private int Lstransaction_count = 0;
        private double Lsamount_debit = 0;
        private double Lsamount_credit = 0;
        public double ACCOUNT_ID
        {
            get
            {
                return Lsaccount_Id;
            }
            set
            {
                Lsaccount_Id = value;
            }
        }
        public int TRANSACTION_COUNT
        {
            get
            {
                return Lstransaction_count;
            }
            set
            {
                Lstransaction_count = value;
            }
        }
        public double AMOUNT_DEBIT
        {
            get
            {
                return Lsamount_debit;
            }
            set
            {
                Lsamount_debit = value;
            }
        }
        public double AMOUNT_CREDIT
        {
            get
            {
                return Lsamount_credit;
            }
            set
            {
                Lsamount_credit = value;
            }
        }
        /// <summary>
        /// The date starts at 1 January 1900 instead of DateTime.MinValue, so an instance whose
        /// date was never set reports that day.
        /// </summary>
        private System.DateTime Lstransaction_date = System.Convert.ToDateTime("01jan1900");
        public System.DateTime TRANSACTION_DATE
        {
            get
            {
                return Lstransaction_date;
            }
            set
            {
                Lstransaction_date = value;
            }
        }
    }
}
