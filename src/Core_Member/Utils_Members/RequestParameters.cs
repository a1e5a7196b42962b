/*
 * Plain data holder for a card-related request; it has only auto-properties, with no logic or
 * validation of its own.
 */
namespace WebClub.CORE.Members
{
    public class Request
    {
        public string PropertyId { get; set; }
        public string AppKey { get; set; }
        public long Timestamp { get; set; }
        public string DeviceId { get; set; }
        public string CardNumber { get; set; }
        public string Source { get; set; }
        public string MemberId { get; set; }
    }
}
