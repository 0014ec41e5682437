/*
 * Asks the service whether this client version is supported, answering VALID only when the reply
 * is 200 and its body reads as true.
 */
using RestSharp;
using System;
using System.Net;

namespace ObriRio.LiveManager.ServerCommunication.Api
{
    public static class CheckVersion
    {
        public static LiveService.VersionCheckResult Execute(string apiKey)
        {
            var request = Rest.GetRequest("versions/issupported", apiKey).WithParameter("obririoproVersion", "4.9.2.2025");
            IRestResponse<bool> response = Rest.Client().Execute<bool>(request);
            // Only a 200 body is parsed. Convert.ToBoolean accepts "true" or "false" in any case,
            // and other text throws FormatException.
            if (response.StatusCode == HttpStatusCode.OK && Convert.ToBoolean(response.Content))
            {
                return LiveService.VersionCheckResult.VALID;
            }
            return LiveService.VersionCheckResult.UNVALID;
        }
    }
}
