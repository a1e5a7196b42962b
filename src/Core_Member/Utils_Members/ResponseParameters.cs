/*
 * Plain data holders for a card reply: Response carries card number and amounts and nests a
 * ResponseStatus, whose ResponseMessage is typed object and can hold any value.
 */
namespace WebClub.CORE.Members
{
    public class Response
    {
        public ResponseStatus ResponseStatus { get; set; }
        public string CardNumber { get; set; }
        public double CardAmount { get; set; }
        public double SecurityAmount { get; set; }
        public string FormattedCardAmount { get; set; }

    }
    public class ResponseStatus
    {
        public int ResponseCode { get; set; }
        public string ResponseFlag { get; set; }
        public object ResponseMessage { get; set; }
    }
}
