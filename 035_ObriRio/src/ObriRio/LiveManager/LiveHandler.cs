using System;
using System.Threading;
using System.IO;
using ObriRio.UtilityClasses;

using ObriRio.DataAccessLayer;

namespace ObriRio.LiveManager
{
    /// <summary>
    /// Launches thread for live data sending
    /// </summary>
    public class LiveHandler
    {
        //PUBLIC MEMBERS

        //ERROR NOTIFICATION CONSTANTS
        /// <summary>Live file sending finished successfully</summary>
        public const int LIVE_FILE_SENDING_FINISHED = 0;
        /// <summary>Unkonw number of file sending steps</summary>
        public const int LIVE_FILE_SENDING_UNKNOWN_STEPS = -1;
        /// <summary>Live file removed successfully</summary>
        public const int LIVE_FILE_REMOVED = -2;
        /// <summary>Live data updated successfully</summary>
        public const int LIVE_DATA_UPDATED = -3;

        /// <summary>
        /// Milliseconds, so 15000 is fifteen seconds; it is exposed as a public constant for
        /// callers that time out live connections.
        /// </summary>
        public const int CONNECTION_TIMEOUT_TIMER = 15000; //fifteen seconds
        
        //PRIVATE & PROTECTED MEMBERS
        private const int MAX_LIVE_FILE_SIZE = 2048000; //2 MB

        //member variables
        private System.Threading.Thread workerThread;
        /// <summary>
        /// Receives every completion, progress and error callback raised by the communication
        /// threads started here.
        /// </summary>
        private ILiveObserver observer;
        /// <summary>
        /// Live id whose hash is held in md5. It starts at -1 so that the first call to GetMD5
        /// always computes a hash.
        /// </summary>
        private int currentLiveId = -1;
        /// <summary>
        /// Cached hash of the live id plus license hash, valid only for currentLiveId.
        /// </summary>
        private string md5 = "";

        //construct
        public LiveHandler(ILiveObserver observer)
        {
            // The same observer is passed to every LiveCommunicationThread, so its callbacks
            // arrive on background threads, not on the caller's thread.
            this.observer = observer;
        }

        //interface to ObriRio_LiveManager

        /// <summary>
        /// Launch the CheckVersion method of LiveCommunicationThread class
        /// </summary>
        public void CheckVersion()
        {
            LiveCommunicationThread lct = new LiveCommunicationThread(observer);
            // Fire and forget: this thread is not stored in workerThread, so CancelCurrentTask
            // cannot abort a version check.
            System.Threading.Thread newThread = new System.Threading.Thread(new ThreadStart(lct.CheckVersion));
            newThread.IsBackground = true; //this will kill thread when main thread exists
            newThread.Start();
        }

        

        /// <summary>
        /// Send live service open request to server on LiveCommunicationThread thread
        /// </summary>
        /// <param name="competition">Competition of which live id is requested</param>
        /// <param name="licenseHash">Application license key hash</param>
        /// <param name="licenseOwner">Name of license owner</param>
        /// <param name="requestorsEmailAddress">Email address where live id is sent</param>
        public void SendLiveServiceOpenRequest(Competition competition, string licenseHash, string licenseOwner, string requestorsEmailAddress)
        {
             // The open request carries the license hash and owner directly rather than a live
             // hash, because no live id exists yet at this point.
             LiveCommunicationThread lct = new LiveCommunicationThread(competition, licenseHash, licenseOwner, requestorsEmailAddress, observer);
        
            System.Threading.Thread newThread = new System.Threading.Thread(new ThreadStart(lct.SendLiveServiceOpenRequest));
            newThread.IsBackground = true; //this will kill thread when main thread exists
            newThread.Start();
        }

        /// <summary>
        /// Launch the GetCompetitionOfLiveId method of LiveCommunicationThread class
        /// </summary>
        /// <param name="liveId">Live id</param>
        /// <param name="licenseHash">Application license key hash</param>
        public void GetCompetitionOfLiveId(int liveId, string licenseHash)
        {
            // The local md5 shadows the field; GetMD5 refreshes the field and the cache as a side
            // effect.
            string md5 = GetMD5(licenseHash, liveId);

            LiveCommunicationThread lct = new LiveCommunicationThread(md5, liveId, observer);
            System.Threading.Thread newThread = new System.Threading.Thread(new ThreadStart(lct.GetCompetitionOfLiveId));
            newThread.IsBackground = true;                          
            newThread.Start();
        }

        /// <summary>
        /// Launch the SendFile method of LiveCommunicationThread class on separate thread
        /// </summary>
        /// <param name="liveId">Live id of competition</param>
        /// <param name="filePath">Complete file path</param>
        /// <param name="fileCaption">File caption text</param>
        /// <param name="fileDescription">File description text</param>
        /// <param name="fileShowTime">File showing time</param>
        /// <param name="fileType">File type(banner, map,..)</param>
        /// <param name="bannerOrderNo">Number (>2) that defines banner usage order</param>
        /// <param name="targetLinkUrl">This url address is opened when user clicks the image</param>
        /// <param name="imageDpi">Image dots per inch. Typically 150 or 300.</param>
        public void SendFile(string licenseHash, int liveId, string filePath, string fileCaption,
                string fileDescription, DateTime fileShowTime, LiveFileTypes fileType, int bannerOrderNo, 
            string targetLinkUrl, int imageDpi)
        {
            string md5 = GetMD5(licenseHash, liveId);

            LiveCommunicationThread lct = new LiveCommunicationThread(md5, liveId, filePath, fileCaption,
                        fileDescription, fileType, fileShowTime, bannerOrderNo,
                        targetLinkUrl, imageDpi, observer);

            // Overwrites workerThread without stopping any thread it already holds. Only the most
            // recently started task can be cancelled.
            workerThread = new System.Threading.Thread(new ThreadStart(lct.SendFile));
            workerThread.IsBackground = true;
            workerThread.Start();
        }

        /// <summary>
        /// Launch the RemoveFile method of LiveCommunicationThread class on separate thread
        /// </summary>
        /// <param name="liveId">Live id of competition</param>
        /// <param name="removeFileName">Complete file path</param>
        /// <param name="fileType">File type(banner, map,..)</param>
        public void RemoveFiles(string licenseHash, string removeFileName, LiveFileTypes fileType, int liveId)
        {
            string md5 = GetMD5(licenseHash, liveId);

            LiveCommunicationThread lct = new LiveCommunicationThread(md5, removeFileName, fileType, liveId, observer);

            // Replacing workerThread here means a file send still running from an earlier call can
            // no longer be aborted.
            workerThread = new System.Threading.Thread(new ThreadStart(lct.RemoveFiles));
            workerThread.IsBackground = true;
            workerThread.Start();
        }

        /// <summary>
        /// Launch the SendCompetitionData method of LiveCommunicationThread class on separate thread
        /// </summary>
        /// <param name="liveId">Live id of competition</param>
        /// <param name="competitionData">Livemanager competition data</param>
        public void SendCompetitionData(string licenseHash, ObriRioLive.Web.LiveManagerClasses.LiveManagerCompetition competitionData, int liveId)
        {
            string md5 = GetMD5(licenseHash, liveId);

            LiveCommunicationThread lct = new LiveCommunicationThread(md5, liveId, competitionData, observer);

            // The method started here is SendCompetition, although this wrapper is named
            // SendCompetitionData.
            workerThread = new System.Threading.Thread(new ThreadStart(lct.SendCompetition));
            workerThread.IsBackground = true;
            workerThread.Start();
        }

        /// <summary>
        /// Launch the UpdateFileShowingTime method of LiveCommunicationThread class on separate thread.
        /// This method updates already sent live file showing time.
        /// </summary>
        /// <param name="liveId">Live id of competition</param>
        /// <param name="updateFileName">File name in web page</param>
        /// <param name="fileShowTime">File showing time</param>
        public void UpdateFileShowingTime(string licenseHash, int liveId, string updateFileName, DateTime fileShowTime)
        {
            string md5 = GetMD5(licenseHash, liveId);

            LiveCommunicationThread lct = new LiveCommunicationThread(md5, liveId, updateFileName, fileShowTime, observer);

            workerThread = new System.Threading.Thread(new ThreadStart(lct.UpdateFileShowingTime));
            workerThread.IsBackground = true;
            workerThread.Start();
        }

        /// <summary>
        /// Send live event to live service
        /// </summary>
        /// <param name="licenseHash">License hash</param>
        /// <param name="liveId">Live id</param>
        /// <param name="liveEvent">Event to be sent</param>
        public void SendLiveEvent(string licenseHash, int liveId,  LiveEvent liveEvent)
        {
            string md5 = GetMD5(licenseHash, liveId);

            LiveCommunicationThread lct = new LiveCommunicationThread(md5, liveId, liveEvent, observer);

            // Each live event gets its own thread. The sending manager starts the next one only
            // after the previous event's success callback, so events do not overlap.
            workerThread = new System.Threading.Thread(new ThreadStart(lct.SendLiveEvent));
            workerThread.IsBackground = true;
            workerThread.Start();
        }

        /// <summary>
        /// Cancel current task
        /// </summary>
        public void CancelCurrentTask()
        {
            // Thread.Abort can throw, and the thread may end between the IsAlive check and the
            // abort; any exception is ignored so that cancelling never fails the caller.
            try
            {
                if (workerThread != null && workerThread.IsAlive)
                {
                    workerThread.Abort();
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Check if file is not too large for sending
        /// </summary>
        /// <param name="filePath">Path to file to check</param>
        /// <returns>True if file is too large</returns>
        public static bool FileTooLarge(string filePath)
        {
            // A missing file or an unreadable path throws inside FileInfo.Length and is reported
            // as too large.
            try
            {
                FileInfo fInfo = new FileInfo(filePath);

                // Strictly greater, so a file of exactly 2048000 bytes is still accepted. This
                // limit is 2000 × 1024 bytes, slightly less than 2 MiB.
                if (fInfo.Length > MAX_LIVE_FILE_SIZE)
                {
                    return true;
                }

                return false;
            }
            catch
            {
                //in case of an exception, let's claim that the
                //file is too large
                return true;
            }
        }

        /// <summary>
        /// Calculate or load MD5 hash of Live ID + Application Hash
        /// </summary>
        /// <param name="liveId"></param>
        /// <returns></returns>
        private string GetMD5(string licenseHash, int liveId)
        {
           // The cache is keyed only on the live id, so a different licenseHash used with the same
           // live id returns the stale hash.
           if(liveId != currentLiveId) 
           {
                md5 = CalculateLiveMD5(liveId, licenseHash);
                currentLiveId = liveId;
           }

           return md5;
        }

        /// <summary>
        /// The hash input is the decimal live id followed directly by the license hash. For
        /// example, live id 42 and hash "abc" hash the text "42abc".
        /// </summary>
        public static string CalculateLiveMD5(int liveId, string licenseHash)
        {
            // The order of the concatenation matters, because the service is given the resulting
            // hash as the Md5 field of each request.
            return Utilities.GetMD5Hash(liveId.ToString() + licenseHash);
        }

        /// <summary>
        /// Available files to send
        /// </summary>
        public enum LiveFileTypes { Map = 1, Course, Document, AddBanner };

    }
}
