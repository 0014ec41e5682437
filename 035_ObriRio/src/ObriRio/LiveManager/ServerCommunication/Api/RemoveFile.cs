/*
 * Deletes a banner through DELETE competitions/{md5}/banners, with the removal request as the
 * body.
 */
using ObriRioLive.API.Models;
using RestSharp;
using System.Net;

namespace ObriRio.LiveManager.ServerCommunication.Api
{
    public static class RemoveFile
    {
        public static bool Execute(RemoveFileRequest removeRequest, string md5, string apiKey)
        {
            var request = Rest.DeleteRequest("competitions/{md5}/banners", apiKey).WithUrlSegment("md5", md5).WithBody(removeRequest);
            IRestResponse<RemoveFileRequest> response = Rest.Client().Execute<RemoveFileRequest>(request);
            // NotFound also counts as success, so removing a banner that is already gone returns
            // true.
            return response.StatusCode == HttpStatusCode.OK || response.StatusCode == HttpStatusCode.NotFound;
        }
    }
}
