/*
 * Uploads competition data with PUT competitions/managerclass and returns the server's
 * deserialized copy.
 */
using ObriRioLive.API.Models;
using RestSharp;
using System;
using System.Net;

namespace ObriRio.LiveManager.ServerCommunication.Api
{
    public static class SendCompetition
    {
        public static LiveManagerCompetition Execute(LiveManagerCompetition competitionData, string apiKey)
        {
            var request = Rest.WithBody(Rest.PutRequest("competitions/managerclass", apiKey), competitionData);
            IRestResponse<LiveManagerCompetition> response = Rest.Client().Execute<LiveManagerCompetition>(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                // The message is just the status name, e.g. "InternalServerError"; a failed
                // connection gives status 0 and the message "0".
                throw new Exception(string.Format("{0}", response.StatusCode));
            }
            return response.Data;
        }
    }
}
