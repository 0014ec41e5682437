/*
 * Runs each request to the live results service on its own background thread through a short-lived
 * communicator that reports back through an observer. Two factories give two roles. The
 * events-sending role keeps a fixed license hash and live id for SendLiveEvent. The communication
 * role receives them with each call. Each call that addresses a competition first derives a
 * checksum from the live id and license hash. Only the most recently started thread is remembered.
 */
using ObriRio.DataAccessLayer;
using ObriRio.UtilityClasses;
using ObriRio.WpfControls.Models;
using ObriRioLive.API.Models;
using RestSharp;
using System;
using System.Drawing.Imaging;
using System.IO;
using System.ServiceModel;
using System.Threading;
using Category = ObriRio.DataAccessLayer.Category;
using Competition = ObriRio.DataAccessLayer.Competition;


namespace ObriRio.LiveManager
{
    public class LiveService : ILiveEventsSendingService, ILiveCommunicationService
    {
        public enum VersionCheckResult
        { VALID = 1, UNVALID = 2, ERROR = 3 };

        /// <summary>
        /// Values passed to LiveFileSendProgressStep; the negative ones are status codes, not step
        /// counts.
        /// </summary>
        public const int LIVE_FILE_SENDING_FINISHED = 0;
        public const int LIVE_FILE_SENDING_UNKNOWN_STEPS = -1;
        public const int LIVE_FILE_REMOVED = -2;
        public const int LIVE_DATA_UPDATED = -3;
        public const int CONNECTION_TIMEOUT_TIMER = 15000; //15 s
        /// <summary>
        /// Upload limit in bytes; a file of exactly this size is still allowed.
        /// </summary>
        private const int MAX_LIVE_FILE_SIZE = 4096000;

        private string _licenseHash;
        private int _currentLiveId;
        private readonly string _apiKey;
        /// <summary>
        /// Overwritten by every StartThread call, so earlier threads are no longer reachable.
        /// </summary>
        private Thread _workerThread;
        private readonly ILiveObserver _liveObserver;
        private readonly ILiveEventObserver _liveEventObserver;
        private string _md5 = "";

        /// <summary>
        /// The object initializer sets hash and id after the constructor; the communication-role
        /// factory leaves them unset.
        /// </summary>
        public static ILiveEventsSendingService CreateEventsSendingService(ILiveEventObserver observer, string licenseHash, int liveId, string apiKey)
        {
            return new LiveService(observer, apiKey) { _licenseHash = licenseHash, _currentLiveId = liveId };
        }

        public static ILiveCommunicationService CreateCommunicationService(ILiveObserver observer, string apiKey)
        {
            return new LiveService(observer, apiKey);
        }

        /// <summary>
        /// The two constructors differ only in observer type; the other observer field stays null,
        /// so an instance serves one role.
        /// </summary>
        private LiveService(ILiveObserver observer, string apiKey)
        {
            _liveObserver = observer;
            _apiKey = apiKey;
        }

        private LiveService(ILiveEventObserver observer, string apiKey)
        {
            _liveEventObserver = observer;
            _apiKey = apiKey;
        }

        public void CheckVersion()
        {
            var communicator = new ServerCommunication.LiveDataCommunicator(_liveObserver, _apiKey);
            StartThread(communicator.CheckVersion);
        }

        public void SendLiveServiceOpenRequest(Competition competition, Int32 estimatedCompetitorCount, String licenseOwner, String requestorsEmailAddress, String days)
        {
            var communicator = new ServerCommunication.LiveDataCommunicator(competition, estimatedCompetitorCount, licenseOwner, requestorsEmailAddress, days, _apiKey, _liveObserver);
            StartThread(communicator.SendLiveServiceOpenRequest);
        }

        public void GetCompetitionOfLiveId(Int32 liveId, string licenseHash)
        {
            var communicator = new ServerCommunication.LiveDataCommunicator(GetMD5(licenseHash, liveId), liveId, _apiKey, _liveObserver);
            StartThread(communicator.GetCompetitionOfLiveId);
        }

        public void SendFile(string licenseHash, Int32 liveId, String filePath, string fileDescription, Int32 bannerOrderNo, string targetLinkUrl)
        {
            var communicator = new ServerCommunication.LiveDataCommunicator(GetMD5(licenseHash, liveId), liveId, filePath, fileDescription, bannerOrderNo, targetLinkUrl, _apiKey, _liveObserver);
            StartThread(communicator.SendFile);
        }

        public void RemoveFiles(string licenseHash, string removeFileName, Int32 liveId)
        {
            var communicator = new ServerCommunication.LiveDataCommunicator(GetMD5(licenseHash, liveId), removeFileName, liveId, _apiKey, _liveObserver);
            StartThread(communicator.RemoveFiles);
        }

        public void SendCompetitionData(string licenseHash, LiveManagerCompetition competitionData, Int32 liveId)
        {
            var communicator = new ServerCommunication.LiveDataCommunicator(GetMD5(licenseHash, liveId), liveId, competitionData, _apiKey, _liveObserver);
            StartThread(communicator.SendCompetition);
        }

        /// <summary>
        /// A new thread per event, so order depends on the caller waiting for the observer callback
        /// before sending the next one.
        /// </summary>
        public void SendLiveEvent(LiveEvent liveEvent)
        {
            var communicator = new ServerCommunication.LiveEventsSender(GetMD5(_licenseHash, _currentLiveId), _currentLiveId, liveEvent, _apiKey, _liveEventObserver);
            StartThread(communicator.SendLiveEvent);
        }

        private void StartThread(ThreadStart start)
        {
            _workerThread = new Thread(start);
            _workerThread.IsBackground = true;
            _workerThread.Start();
        }

        /// <summary>
        /// Aborts only the last thread started; any exception from the abort is swallowed.
        /// </summary>
        public void CancelCurrentTask()
        {
            try
            {
                if (_workerThread != null && _workerThread.IsAlive)
                {
                    _workerThread.Abort();
                }
            }
            catch { }
        }

        /// <summary>
        /// Also returns true when the size cannot be read, such as a missing file or bad path, so
        /// such files are rejected.
        /// </summary>
        public static bool FileTooLarge(string filePath)
        {
            try
            {
                FileInfo fi = new FileInfo(filePath);
                if (fi.Length > MAX_LIVE_FILE_SIZE)
                {
                    return true;
                }
            }
            catch
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Also stores the id in _currentLiveId, so a later SendLiveEvent uses whichever id was
        /// passed last.
        /// </summary>
        private string GetMD5(string licenseHash, Int32 liveId)
        {
            _md5 = CalculateLiveMD5(liveId, licenseHash);
            _currentLiveId = liveId;

            return _md5;
        }

        /// <summary>
        /// Hashes the decimal id followed by the hash: id 42 with hash "abc" hashes the string
        /// "42abc".
        /// </summary>
        public static string CalculateLiveMD5(int liveId, string licenseHash)
        {
            return Utilities.GetMD5Hash(liveId.ToString() + licenseHash);
        }
    }
}
