/*
 * Holds the RFID service reply that CommunicateWithRFID deserializes; that method succeeds only
 * with Status "200" and a non-empty CardNumber.
 */
namespace WebClub.CORE.Members
{
    public class RFIDResponse
    {
        public string Status { get; set; }

        public string StatusDescription { get; set; }
        public string CommunicationType { get; set; }
        public string RFIDTerminalId { get; set; }
        public string Data { get; set; }
        public string CardNumber { get; set; }

        public string UserId { get; set; }

    }
}
