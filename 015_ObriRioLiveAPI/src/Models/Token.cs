/*
 * Access token reply whose lowercase property names match the JSON fields of an OAuth 2.0 token
 * response, with expires_in in seconds.
 */
namespace ObriRioLive.API.Models
{
    public class Token : IModelClass
    {
        public string access_token { get; set; }
        public string token_type { get; set; }
        public int expires_in { get; set; }
        public Token(){}
    }
}
