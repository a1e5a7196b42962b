/*
 * Holds a card holder's name, address, contact id, email and phone number for a save request.
 */
namespace WebClub.CORE.Members
{
    public class CardDetails
    {
        public string Name { get; set; }
        public Addresses Addresses { get; set; }
        public int ContactId { get; set; }
        public string EmailId { get; set; }        
        public string ContactNumber { get; set; }
        /// <summary>
        /// This is a read-only alias that returns ContactNumber, so there is no separate mobile
        /// value to set.
        /// </summary>
        public string MobileNumber
        {
            get
            {
                return ContactNumber;
            }
        }
    }
}
