/*
 * Fetches a competition by checksum with GET competitions/managerclass/{md5}. The status is not
 * checked, and the deserialized Data is returned as is.
 */
using ObriRioLive.API.Models;
using RestSharp;

namespace ObriRio.LiveManager.ServerCommunication.Api
{
    public static class GetCompetitionData
    {
        public static LiveManagerCompetition Execute(string md5, string apiKey)
        {
            var request = Rest.GetRequest("competitions/managerclass/{md5}", apiKey).WithUrlSegment("md5", md5);
            return Rest.Client().Execute<LiveManagerCompetition>(request).Data;
        }
    }
}
