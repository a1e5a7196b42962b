/*
 * Defines the request and reply for a card inquiry, keyed by card type, email or mobile number;
 * the reply's holder block has the same fields as CardDetails.
 */
namespace WebClub.CORE.Members
{
	#region Inquiry Request
	public class InquiryRequest : Request
	{
		public string CardType { get; set; }

		public string EmailId { get; set; }

		public string MobileNumber { get; set; }

        public string Source { get; set; }
	}
	#endregion Inquiry Request

	#region Inquiry Response
	public class InquiryResponse : Response
	{
        public string ValueCardExpirydate { get; set; }

		public ValueCardInquiry ValueCardInquiry { get; set; }
        /// <summary>
        /// Validity comes back as a string, not a bool, so callers must compare text.
        /// </summary>
        public string IsCardValid { get; set; }
	}

	/// <summary>
	/// Holder details from the reply, in the same shape as CardDetails but without the MobileNumber
	/// alias.
	/// </summary>
	public class ValueCardInquiry
	{
		public string Name { get; set; }

		public Addresses Addresses { get; set; }

		public int ContactId { get; set; }

		public string EmailId { get; set; }

        public string ContactNumber { get; set; }
	}
	#endregion Inquiry Response
}
