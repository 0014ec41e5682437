/*
 * Declares the manager-side live service contract and the observer that receives its results. None
 * of the service methods returns a value. ILiveObserver has callbacks for version checks, received
 * competitions, sent requests, timeouts, communication errors and file progress.
 */
using ObriRioLive.API.Models;
using System;
using DataAccessLayer = ObriRio.DataAccessLayer;

namespace ObriRio.LiveManager
{
    /// <summary>
    /// LiveService's interface for manager
    /// </summary>
    public interface ILiveCommunicationService
    {
        void CheckVersion();
        void SendLiveServiceOpenRequest(DataAccessLayer.Competition competition, int estimatedCompetitorCount, string licenseOwner, string requestorsEmailAddress, string days);
        void GetCompetitionOfLiveId(int liveId, string licenseHash);
        void SendFile(string licenseHash, int liveId, string filePath, string fileDescription, int bannerOrderNo, string targetLinkUrl);
        void RemoveFiles(string licenseHash, string removeFileName, int liveId);
        void SendCompetitionData(string licenseHash, LiveManagerCompetition competitionData, int liveId);
        void CancelCurrentTask();
    }

    /// <summary>
    /// Live observer must implement this interface to receive results about interface usage.
    /// </summary>
    public interface ILiveObserver
    {
        /// <summary>
        /// checkResult carries values such as the VALID or UNVALID that CheckVersion returns.
        /// </summary>
        void IsValidVersionForLive(LiveService.VersionCheckResult checkResult);
        void LiveConnectionTimedOut();
        void NoDataForGivenLiveId(int liveId);
        void LiveCompetitionReceived(LiveManagerCompetition data);
        void LiveServiceRequestSent();
        void LiveServiceCommunicationError(string error, Exception ex);
        void LiveFileSendProgressStep(int totalSteps);
    }
}
