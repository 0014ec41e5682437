/*
 * Carries out one request to the live results service per instance. Each constructor captures the
 * data one operation needs, and LiveService runs the matching public method on a background
 * thread. The methods call the Api helpers with the API key, and with the base checksum where a
 * competition is addressed. They then report success, missing data or failure to the
 * ILiveObserver, mostly as localization keys plus any caught exception. In debug mode the version
 * check and competition lookup answer without contacting the server.
 */
using ObriRio.DataAccessLayer;
using ObriRioLive.API.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Security.Cryptography;
using System.Threading;
using Category = ObriRio.DataAccessLayer.Category;
using Competition = ObriRio.DataAccessLayer.Competition;


namespace ObriRio.LiveManager.ServerCommunication
{
    class LiveDataCommunicator : CommunicationBase
    {
        private readonly Competition _competition;
        /// <summary>
        /// String fields default to empty, so constructors that skip them leave no nulls.
        /// </summary>
        private readonly string _removeFileName = "";
        private readonly string _licenseOwner = "";
        private readonly string _apiKey;
        private readonly string _sendFilePath = "";
        private readonly string _requestorsEmailAddress = "";
        private readonly string _sendFileDescription = "";
        private readonly string _days = "";
        private readonly string _targetLinkUrl = "";
        private readonly ILiveObserver _observer;
        private readonly LiveManagerCompetition _competitionData;
        private readonly Int32 _bannerOrderNo;
        private readonly Int32 _estimatedCompetitorCount;

        /// <summary>
        /// Reports LiveServiceRequestSent only if Execute returns without throwing; any exception
        /// goes to the observer with the LIVE_SEND_FAILED key.
        /// </summary>
        public void SendLiveServiceOpenRequest()
        {
            try
            {
                Api.SendLiveServiceOpenRequest.Execute(_competition, _estimatedCompetitorCount, _licenseOwner, _requestorsEmailAddress, _days, _apiKey);
                _observer.LiveServiceRequestSent();
            }
            catch (Exception ex)
            {
                _observer.LiveServiceCommunicationError("LIVE_SEND_FAILED.Text", ex);
            }
        }

        /// <summary>
        /// For SendLiveServiceOpenRequest; LiveId and Md5 keep their defaults because no live id is
        /// given.
        /// </summary>
        public LiveDataCommunicator(Competition competition, int estimatedCompetitorCount, string licenseOwner, string requestorsEmailAddress, string days, string apiKey, ILiveObserver observer)
        {
            _competition = competition;
            _licenseOwner = licenseOwner;
            _requestorsEmailAddress = requestorsEmailAddress;
            _days = days;
            _observer = observer;
            _estimatedCompetitorCount = estimatedCompetitorCount;
            _apiKey = apiKey;
            ResolveDebugVersion();
        }

        /// <summary>
        /// For CheckVersion, which needs only the API key.
        /// </summary>
        public LiveDataCommunicator(ILiveObserver observer, string apiKey)
        {
            _observer = observer;
            _apiKey = apiKey;
            ResolveDebugVersion();
        }

        /// <summary>
        /// Tries twice: the first exception is dropped and only a second failure reaches the
        /// observer.
        /// </summary>
        public void CheckVersion()
        {
            try
            {
                DoCheckVersion();
            }
            catch (Exception)
            {
                try
                {
                    DoCheckVersion();
                }
                catch (Exception ex)
                {
                    _observer.LiveServiceCommunicationError("LIVE_VERSION_CHECK_FAILED.Text", ex);
                }
            }
        }

        private void DoCheckVersion()
        {
            if (DebugMode)
            {
                _observer.IsValidVersionForLive(LiveService.VersionCheckResult.VALID);
                return;
            }

            var partnerVersionCheckResult = Api.CheckVersion.Execute(_apiKey);

            _observer.IsValidVersionForLive(partnerVersionCheckResult);
        }

        public void GetCompetitionOfLiveId()
        {
            try
            {
                // Debug mode waits one second and returns a fixed competition with three
                // categories.
                if (DebugMode)
                {
                    Thread.Sleep(1000);
                    var debugComp = new LiveManagerCompetition { Id = "538f839254e49f77cce969e9", Name = "Test event", Location = "Tampere, Finland", Organizer = "Pelrilin Solutions",
                        LastUpdated = DateTime.Now, CompetitionDate = DateTime.Now, CompetitorCount = 5,
                        MapShowTime = null, CoursesShowTime = null, Categories = new List<LiveManagerCategory>
                        {
                            new LiveManagerCategory { Name = "H21" },
                            new LiveManagerCategory { Name = "D21" },
                            new LiveManagerCategory { Name = "H35" }
                        }};

                    _observer.LiveCompetitionReceived(debugComp);
                    return;
                }

                var competitionData = Api.GetCompetitionData.Execute(Md5, _apiKey);

                // A null reply or one without a Name means nothing exists for this id and is
                // reported as NoDataForGivenLiveId, not as an error.
                if (competitionData == null || competitionData.Name == null)
                {
                    _observer.NoDataForGivenLiveId(LiveId);
                }
                else
                {
                    _observer.LiveCompetitionReceived(competitionData);
                }
            }
            catch (Exception ex)
            {
                _observer.LiveServiceCommunicationError("ERROR_IN_FETCHING_DATA.Text", ex);
            }
        }

        /// <summary>
        /// For GetCompetitionOfLiveId.
        /// </summary>
        public LiveDataCommunicator(string md5, int liveId, string apiKey, ILiveObserver observer) : base(liveId, md5)
        {
            _observer = observer;
            _apiKey = apiKey;
            ResolveDebugVersion();
        }

        public LiveDataCommunicator(string md5, Int32 liveId, LiveManagerCompetition competitionData, string apiKey, ILiveObserver observer) : base(liveId, md5)
        {
            _competitionData = competitionData;
            _observer = observer;
            _apiKey = apiKey;
            ResolveDebugVersion();
        }

        public void SendCompetition()
        {
            try
            {
                // Writes the checksum into the caller's own competition object before sending; the
                // server's reply comes back through LiveCompetitionReceived.
                _competitionData.Md5Checksum = Md5;

                var response = Api.SendCompetition.Execute(_competitionData, _apiKey);

                _observer.LiveCompetitionReceived(response);
            }
            catch (Exception ex)
            {
                // Unlike the other handlers, this passes composed text with the exception message
                // instead of a localization key.
                _observer.LiveServiceCommunicationError("ERROR: " + ex.Message, ex);
            }
        }

        public LiveDataCommunicator(string md5, Int32 liveId, string sendFilePath, string fileDescription, Int32 bannerOrderNo, string targetLinkUrl, string apiKey, ILiveObserver observer) : base(liveId, md5)
        {
            _sendFilePath = sendFilePath;
            _sendFileDescription = fileDescription;
            _bannerOrderNo = bannerOrderNo;
            _targetLinkUrl = targetLinkUrl;
            _observer = observer;
            _apiKey = apiKey;
            ResolveDebugVersion();
        }

        /// <summary>
        /// Reports LIVE_FILE_SENDING_UNKNOWN_STEPS (-1) before uploading and
        /// LIVE_FILE_SENDING_FINISHED (0) on success; a false result is reported with a null
        /// exception.
        /// </summary>
        public void SendFile()
        {
            _observer.LiveFileSendProgressStep(LiveService.LIVE_FILE_SENDING_UNKNOWN_STEPS);


            // Only the file-name part of the path goes into the banner; the full path is passed to
            // Execute separately.
            var banner = new Banner
            {
                OrderNo = _bannerOrderNo,
                FileName = Path.GetFileName(_sendFilePath),
                TargetUrl = _targetLinkUrl,
                AltText = _sendFileDescription,
            };

            if (Api.SendFile.Execute(_sendFilePath, banner, Md5, _apiKey))
            {
                _observer.LiveFileSendProgressStep(LiveService.LIVE_FILE_SENDING_FINISHED);
            }
            else
            {
                _observer.LiveServiceCommunicationError("COMPETITION_DATA_SEND_FAILED.Text", null);
            }
        }

        public LiveDataCommunicator(string md5, string removeFileName, Int32 liveId, string apiKey, ILiveObserver observer) : base(liveId, md5)
        {
            _removeFileName = removeFileName;
            _observer = observer;
            _apiKey = apiKey;
            ResolveDebugVersion();
        }

        public void RemoveFiles()
        {
            // Every removal request uses file type 4, named ImageBanner here.
            const int ImageBanner = 4;

            var request = new RemoveFileRequest
            {
                FileName = _removeFileName,
                Type = ImageBanner
            };

            // Success is reported as progress step LIVE_FILE_REMOVED (-2), not through a separate
            // callback.
            if (Api.RemoveFile.Execute(request, Md5, _apiKey))
            {
                _observer.LiveFileSendProgressStep(LiveService.LIVE_FILE_REMOVED);
            }
            else
            {
                _observer.LiveServiceCommunicationError("REMOVE_FAILED.Text", null);
            }
        }
    }
}
