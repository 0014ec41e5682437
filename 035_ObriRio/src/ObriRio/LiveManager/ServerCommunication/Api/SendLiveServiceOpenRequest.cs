/*
 * Posts a request to open a live service for a competition. The competition's name, place,
 * organizer and date are copied into a LiveIdRequest body, and a non-200 reply throws.
 */
using ObriRio.DataAccessLayer;
using ObriRioLive.API.Models;
using RestSharp;
using System;
using System.Globalization;
using System.Net;

namespace ObriRio.LiveManager.ServerCommunication.Api
{
    public static class SendLiveServiceOpenRequest
    {
        public static void Execute(DataAccessLayer.Competition competition, int estimatedCompetitorCount, string licenseOwner, string requestorsEmailAddress, string days, string apiKey)
        {
            // The date is formatted with Finnish culture, so the day comes before the month, and
            // the competitor count is sent as text.
            var request = Rest.WithBody(Rest.PostRequest("liveidrequest", apiKey), new LiveIdRequest()
            {
                CompetitionName = competition.Name,
                Place = competition.Place,
                Organizer = competition.Organizer,
                CompetitionDate = competition.CompetitionDate.ToString(new CultureInfo("fi-fi")),
                LicenseOwner = licenseOwner,
                RequestorsEmailAddress = requestorsEmailAddress,
                EstimatedCompetitorCount = estimatedCompetitorCount.ToString(),
                Days = days,
                ObriRioProVersion = "4.9.2.2025"
            });

            IRestResponse<bool> response = Rest.Client().Execute<bool>(request);
            if (response.StatusCode != HttpStatusCode.OK)
            {
                // The bool body is never read; only a non-200 status raises this exception, whose
                // message is the status name.
                throw new Exception(string.Format("{0}", response.StatusCode));
            }
        }
    }
}
