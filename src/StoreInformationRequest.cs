/*
 * Request model carrying only a user id string.
 */
namespace NorbeRio
{
    public class StoreInformationRequest
    {
        public string UserId { get; set; }
    }
}
