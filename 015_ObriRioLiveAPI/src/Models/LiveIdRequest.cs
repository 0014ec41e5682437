/*
 * Request for a live id. Every field is a string, including the date, the estimated competitor
 * count and the days, so nothing here parses or checks them.
 */
namespace ObriRioLive.API.Models
{
    public class LiveIdRequest : IModelClass
    {
        public string CompetitionName { get; set; }
        public string Place { get; set; }
        public string Organizer { get; set; }
        public string CompetitionDate { get; set; }
        public string LicenseOwner { get; set; }
        public string RequestorsEmailAddress { get; set; }
        public string EstimatedCompetitorCount { get; set; }
        public string ObriRioProVersion { get; set; }
        public string Days { get; set; }
        public LiveIdRequest() { }
    }
}
