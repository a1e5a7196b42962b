/*
 * Defines the request and reply for toggling a card's block state; the reply adds no members
 * beyond Response.
 */
namespace WebClub.CORE.Members
{
    #region ToggleBlock Request
    public class ToggleBlockRequest : Request
    {
        public string UserId { get; set; }

        public string ExpiryDate { get; set; }
    }
    #endregion ToggleBlock Request

    #region ToggleBlock Response
    public class ToggleBlockResponse : Response
    {
        
    }
    #endregion ToggleBlock Response
}
