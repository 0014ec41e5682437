/*
 * Talks to the live manager web service over a basic HTTP binding, with one operation per public
 * method, and reports results and failures to an ILiveObserver instead of returning or throwing
 * them. Each constructor fills only the fields its matching operation reads, so an instance is
 * built for one job: version check, service request, competition fetch or send, file upload,
 * removal, show-time update, or sending one LiveEvent. Every operation creates a fresh service
 * client, serializes a request object with ProtobufStream, and turns the service's boolean or
 * byte-array answer into observer callbacks. Exceptions inside each operation's try block,
 * including those thrown by the observer's own callbacks there, are caught and passed to
 * LiveServiceCommunicationError.
 */
using System;
using ObriRio.LiveManager.LiveManagerService;
using ObriRio.DataAccessLayer;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.Net.Security;
using System.Net;
using System.Security.Cryptography.X509Certificates;
using ObriRioLive.Web.LiveManagerClasses;
using System.Globalization;

namespace ObriRio.LiveManager {
    internal class LiveCommunicationThread {
        #region Initializer
        /// <summary>
        /// Adds a process-wide certificate check to ServicePointManager. Because it uses +=, each
        /// call to SetCertificatePolicy registers the handler once more.
        /// </summary>
        public static class CertificateHelper
        {
            public static void SetCertificatePolicy()
            {
                ServicePointManager.ServerCertificateValidationCallback += RemoteCertificateValidate;
            }
            private static bool RemoteCertificateValidate(object sender, X509Certificate cert, X509Chain chain, SslPolicyErrors error)
            {
                // Accepts a server certificate only when the SSL stack reported no policy errors,
                // so a name mismatch or an untrusted chain fails the connection.
                return error == SslPolicyErrors.None;
            }
        }

        /// <summary>
        /// Builds a new client on every call, using a default BasicHttpBinding and a fixed
        /// endpoint. Operations never share a client, so nothing carries over between calls.
        /// </summary>
        private LiveManagerService.ILiveManagerService CreateAndInitilizeService() {
            BasicHttpBinding binding = new BasicHttpBinding();
            EndpointAddress adress = new System.ServiceModel.EndpointAddress(@"http://localhost:5212/services/LiveManagerService.svc");
            LiveManagerService.ILiveManagerService client = new LiveManagerService.LiveManagerServiceClient (binding, adress);
            return client;
        }
        #endregion
        /// <summary>
        /// The fields below are filled by whichever constructor was used. Any field a constructor
        /// skips keeps these defaults (empty string, null, zero or DateTime.MinValue), so calling
        /// an operation that needs it either sends the default or throws inside the try and is
        /// reported to the observer.
        /// </summary>
        private int liveId;
        private Competition competition;
        private ILiveObserver observer;
        private LiveEvent liveEvent;
        private LiveManagerCompetition competitionData;
        private LiveHandler.LiveFileTypes fileType;
        private string removeFileName = "";
        private string licenseOwner = "";
        private string licenseHash = "";
        private string sendFilePath = "";
        private string updateFileName = "";
        private string requestorsEmailAddress = "";
        private string sendFileDescription = "";
        private string sendFileCaption = "";
        private string md5 = "";
        private DateTime fileShowTime = DateTime.MinValue;
        private string targetLinkUrl = "";
        private int bannerOrderNo;
        private int imageDpi;

        /// <summary>
        /// Sets only the observer, which is all that CheckVersion needs.
        /// </summary>
        public LiveCommunicationThread(ILiveObserver observer) {
            this.observer = observer;
        }

        public void CheckVersion() {
            try {
                LiveManagerService.ILiveManagerService  client = CreateAndInitilizeService();
                // The version string is fixed here. The service's boolean answer goes straight to
                // IsValidVersionForLive, so the observer gets exactly one of that callback or an
                // error.
                CheckVersionRequest req = new CheckVersionRequest() { ApplicationVersion = "3.3.2.2013" };
                bool result = client.CheckVersion(ProtobufStream.Serialize(req));
                observer.IsValidVersionForLive(result);
            }
            catch (Exception ex) {
                observer.LiveServiceCommunicationError("Version tarkastus epäonnistui. Yritä myöhemmin uudelleen tai ota yhteyttä info@vendor.example.", ex);
            }
        }


        /// <summary>
        /// Used for SendLiveServiceOpenRequest, which reads competition, licenseOwner and
        /// requestorsEmailAddress.
        /// </summary>
        public LiveCommunicationThread(Competition competition, string licenseHash, string licenseOwner, 
            string requestorsEmailAddress, ILiveObserver observer) {
            this.competition = competition;
            this.licenseHash = licenseHash;
            this.licenseOwner = licenseOwner;
            this.requestorsEmailAddress = requestorsEmailAddress;
            this.observer = observer;
        }

        public void SendLiveServiceOpenRequest() {
            try {
                ILiveManagerService client = CreateAndInitilizeService();
                // Competition details are copied into the request, and the date is formatted with
                // the Finnish culture, so the service side must parse that format. A null
                // competition throws here and is reported through the catch.
                SendLiveIdRequest req = new SendLiveIdRequest() {
                    CompetitionName = competition.Name,
                    Place = competition.Place,
                    Organizer = competition.Organizer,
                    CompetitionDate = competition.CompetitionDate.ToString(new CultureInfo("fi-fi")),
                    LicenseOwner = licenseOwner,
                    RequestorsEmailAddress = requestorsEmailAddress
                };
                bool result = client.SendLiveServiceRequest(ProtobufStream.Serialize(req));
                // A false answer is reported as an error with no exception attached, so observers
                // must accept a null ex.
                if (result) {
                    observer.LiveServiceRequestSent();
                }
                else  {
                    observer.LiveServiceCommunicationError("Lähetys epäonnistui. Ota yhteyttä info@vendor.example", null);
                }
            }
            catch (Exception ex) {
                observer.LiveServiceCommunicationError("Lähetys epäonnistui. Ota yhteyttä info@vendor.example", ex);
            }
        }

        /// <summary>
        /// Used for GetCompetitionOfLiveId. md5 identifies the competition to the service, while
        /// liveId is only echoed back to the observer.
        /// </summary>
        public LiveCommunicationThread(string md5, int liveId, ILiveObserver observer) {
            this.observer = observer;
            this.md5 = md5;
            this.liveId = liveId;
        }

        public void GetCompetitionOfLiveId() {
            try {
                LiveManagerService.ILiveManagerService  client = CreateAndInitilizeService();
                GetCompetitionOfLiveIdRequest req = new GetCompetitionOfLiveIdRequest() { Md5 =  md5 };
                byte[] result = client.GetCompetitionOfLiveId(ProtobufStream.Serialize(req));
                // If the service returns a null byte array, the MemoryStream inside Deserialize
                // throws, and the catch reports an error rather than calling NoDataForGivenLiveId.
                LiveManagerCompetitionData data = ProtobufStream.Deserialize<LiveManagerCompetitionData>(result);
                // A null result means the service returned no competition for this md5, and the
                // observer is told which liveId was asked for.
                if (data == null) {
                    observer.NoDataForGivenLiveId(liveId);
                }
                else {
                    observer.LiveCompetitionReceived(data);
                }
            }
            catch (Exception ex) {
                observer.LiveServiceCommunicationError("Virhe kilpailutietojen haussa.", ex);
            }
        }
        
        /// <summary>
        /// Used for SendCompetition, with the competition data to upload.
        /// </summary>
        public LiveCommunicationThread(string md5, int liveId, LiveManagerCompetition competitionData,
            ILiveObserver observer) {
            this.md5 = md5;
            this.liveId = liveId;
            this.competitionData = competitionData;
            this.observer = observer;
        }

        public void SendCompetition() {
            try {
                LiveManagerService.ILiveManagerService  client = CreateAndInitilizeService();
                SendCompetitionDataRequest req = new SendCompetitionDataRequest() {
                    Md5 = md5,
                    Competition = competitionData
                };
                // The upload's answer picks the branch, so a rejected upload never triggers the
                // read-back call on the same client.
                if (client.SendCompetitionData(ProtobufStream.Serialize(req))) {
                    // Kilpailudata lähetetty, haetaan se uudelleen järjestelmästä ilmoitusta varten
                    GetCompetitionOfLiveIdRequest reqGet = new GetCompetitionOfLiveIdRequest() { Md5 = md5 };
                    LiveManagerCompetitionData result = ProtobufStream.Deserialize<LiveManagerCompetitionData>(client.GetCompetitionOfLiveId(ProtobufStream.Serialize(reqGet)));
                    // A null read-back after an accepted upload is still reported as a failed
                    // send, with no exception attached. A non-null one goes through the same
                    // LiveCompetitionReceived callback that GetCompetitionOfLiveId uses.
                    if (result == null) {
                        observer.LiveServiceCommunicationError("Kilpailutietojen lähetys epäonnistui. Yritä uudelleen.", null);
                    } else {
                        observer.LiveCompetitionReceived(result);
                    }
                } else {
                    observer.LiveServiceCommunicationError("Kilpailutietojen lähetys epäonnistui.", null);
                }
            }
            catch (Exception ex) {
                // The exception message is appended to a fixed prefix, so the observer's text
                // varies with the failure.
                observer.LiveServiceCommunicationError("Virhe: " + ex.Message, ex);
            }
        }
        
        /// <summary>
        /// Used for SendFile. fileType picks which metadata object is built, and each type reads
        /// only some of the other values.
        /// </summary>
        public LiveCommunicationThread(string md5, int liveId, string sendFilePath, string sendFileCaption, string fileDescription,
            LiveHandler.LiveFileTypes fileType, DateTime fileShowTime, int bannerOrderNo, string targetLinkUrl, int imageDpi,
            ILiveObserver observer) {
            this.md5 = md5;
            this.liveId = liveId;
            this.sendFilePath = sendFilePath;
            this.sendFileCaption = sendFileCaption;
            this.sendFileDescription = fileDescription;
            this.fileShowTime = fileShowTime;
            this.fileType = fileType;
            this.bannerOrderNo = bannerOrderNo;
            this.targetLinkUrl = targetLinkUrl;
            this.imageDpi = imageDpi;
            this.observer = observer;
            
        }

        public void SendFile() {
            // Progress value -1 marks the start of the upload. It is sent before the try, so an
            // exception from this callback is not caught here.
            observer.LiveFileSendProgressStep(-1);
            System.IO.FileStream stream = null;
            try {
                // FileMode.Open requires the file to exist. A missing or locked file throws and is
                // reported as a failed send, and finally closes the stream only if it was opened.
                stream = new System.IO.FileStream(sendFilePath, System.IO.FileMode.Open);
                LiveManagerService.ILiveManagerService client = CreateAndInitilizeService();
                // Each branch pairs a metadata message with the open stream in one
                // FileUploadMessage. A fileType that matches none of the four branches opens and
                // closes the file without sending anything or calling the observer again.
                if (fileType == LiveHandler.LiveFileTypes.AddBanner) {
                    // Banner metadata carries the bare file name plus the display order and link
                    // target. Path.GetFileName turns a path such as C:\ads\top.png into top.png.
                    ImageBannerMetaData data = new ImageBannerMetaData() {
                        FileName = System.IO.Path.GetFileName(sendFilePath),
                        Md5 = md5,
                        OrderNo = bannerOrderNo,
                        TargetLinkUrl = targetLinkUrl
                    };
                    LiveManagerService.FileUploadMessage msg = new LiveManagerService.FileUploadMessage(ProtobufStream.Serialize(data), stream);
                    client.SendImageBannerFile(msg);
                    // Progress value 0 marks a finished upload and is reached only when the
                    // service call returned without throwing.
                    observer.LiveFileSendProgressStep(0);
                }
                else if (fileType == LiveHandler.LiveFileTypes.Document) {
                    // DocumentType is the extension including its dot, for example ".pdf" for
                    // rules.pdf. It is empty when the file has no extension.
                    DocumentMetaData data = new DocumentMetaData() {
                        DocumentFilename = System.IO.Path.GetFileName(sendFilePath),
                        DocumentType = System.IO.Path.GetExtension(sendFilePath),
                        DocumentCaption = sendFileCaption,
                        ShortDescription = sendFileDescription,
                        Md5 = md5
                    };
                    LiveManagerService.FileUploadMessage msg = new LiveManagerService.FileUploadMessage(ProtobufStream.Serialize(data), stream);
                    client.SendDocumentFile(msg);
                    observer.LiveFileSendProgressStep(0);
                }
                else if (fileType == LiveHandler.LiveFileTypes.Map) {
                    // The map show time uses the same Finnish culture format as the other dates
                    // sent, and Dpi is passed through unchanged.
                    MapFileMetaData data = new MapFileMetaData() {
                        Md5 = md5,
                        FileName = System.IO.Path.GetFileName(sendFilePath),
                        MapShowTime = fileShowTime.ToString(new CultureInfo("fi-fi")),
                        Dpi = imageDpi
                    };
                    LiveManagerService.FileUploadMessage msg = new LiveManagerService.FileUploadMessage(ProtobufStream.Serialize(data), stream);
                    client.SendMapFile(msg);
                    observer.LiveFileSendProgressStep(0);
                }
                else if (fileType == LiveHandler.LiveFileTypes.Course) {
                    // Course metadata matches the map case except that it has no resolution.
                    CourseFileMetaData data = new CourseFileMetaData() {
                        Md5 = md5,
                        FileName = System.IO.Path.GetFileName(sendFilePath),
                        CourseShowTime = fileShowTime.ToString(new CultureInfo("fi-fi"))
                    };
                    LiveManagerService.FileUploadMessage msg = new LiveManagerService.FileUploadMessage(ProtobufStream.Serialize(data), stream);
                    client.SendCourseFile(msg);
                    observer.LiveFileSendProgressStep(0);
                }
            }
            catch (Exception ex) {
                observer.LiveServiceCommunicationError("Lähetys epäonnistui.", ex);
            }
            finally {
                // The stream is null only when opening failed, so this check avoids a second
                // exception inside finally.
                if (stream != null) {
                    stream.Close();
                }
            }
        }

        /// <summary>
        /// Used for RemoveFiles. Unlike the other constructors, removeFileName and fileType come
        /// before liveId in the parameter list.
        /// </summary>
        public LiveCommunicationThread(string md5, string removeFileName, LiveHandler.LiveFileTypes fileType, int liveId, ILiveObserver observer) {
            this.md5 = md5;
            this.liveId = liveId;
            this.removeFileName = removeFileName;
            this.observer = observer;
            this.fileType = fileType;

        }

        public void RemoveFiles() {
            try {
                LiveManagerService.ILiveManagerService  client = CreateAndInitilizeService();
                RemoveFileRequest req = new RemoveFileRequest() { 
                    Md5 = md5,
                    FileName = removeFileName
                };
                // fileType is turned into the service's numeric type: Map is 1, Course 2, Document
                // 3 and AddBanner 4. Any other value leaves Type at its default.
                if (fileType == LiveHandler.LiveFileTypes.Document) {
                    req.Type = 3;  
                } else if (fileType == LiveHandler.LiveFileTypes.Map ) {
                    req.Type = 1;
                } else if (fileType == LiveHandler.LiveFileTypes.Course) {
                    req.Type = 2;
                }
                else if (fileType == LiveHandler.LiveFileTypes.AddBanner) {
                    req.Type = 4;
                }
                bool result = client.RemoveFile(ProtobufStream.Serialize(req));
                if (result) {
                    // Progress value -2 tells the observer that a removal succeeded, using the
                    // progress callback rather than a separate one.
                    observer.LiveFileSendProgressStep(-2);
                }
                else  {
                    observer.LiveServiceCommunicationError("Poisto epäonnistui.", null);
                }
            }
            catch (Exception ex) {
                observer.LiveServiceCommunicationError("Poisto epäonnistui.", ex);
            }
        }



        /// <summary>
        /// Used for UpdateFileShowingTime, which reads the file name and its new show time.
        /// </summary>
        public LiveCommunicationThread(string md5, int liveId, string updateFileName, DateTime fileShowTime, ILiveObserver observer) {
            this.md5 = md5;
            this.liveId = liveId;
            this.updateFileName = updateFileName;
            this.fileShowTime = fileShowTime;
            this.observer = observer;
        }

        public void UpdateFileShowingTime() {
            observer.LiveFileSendProgressStep(-1);
            try {
                LiveManagerService.ILiveManagerService  client = CreateAndInitilizeService();
                // Type is fixed at 1, the same code that RemoveFiles sends for Map files, and the
                // show time uses the Finnish culture format.
                UpdateFileShowingTimeRequest req = new UpdateFileShowingTimeRequest() { Md5 = md5, 
                    Type = 1, FileName = updateFileName, ShowTime = fileShowTime.ToString(new CultureInfo("fi-fi"))
                };
                bool result = client.UpdateFileShowingTime(ProtobufStream.Serialize(req));
                if (result) {
                    // Progress value -3 marks a completed show-time update. As in SendFile, it was
                    // preceded by -1.
                    observer.LiveFileSendProgressStep(-3);
                }
                else {
                    observer.LiveServiceCommunicationError("Päivitys epäonnistui.", null);
                }
            }
            catch (Exception ex) {
                observer.LiveServiceCommunicationError("Päivitys epäonnistui.", ex);
            }
        }

        #region Live event
        /// <summary>
        /// Used for SendLiveEvent. The event's EventType decides which request is sent, and its
        /// WebServiceClass supplies the payload.
        /// </summary>
        public LiveCommunicationThread(string md5, int liveId, LiveEvent liveEvent, ILiveObserver observer) {
            this.md5 = md5;
            this.liveId = liveId;
            this.liveEvent = liveEvent;
            this.observer = observer;
        }

        public void SendLiveEvent() {
            try {
                // Each event type maps to one private sender. EError and ECriticalError are
                // acknowledged with LiveEventSent without contacting the service, and any other
                // type is reported as unknown. A null liveEvent throws here and is reported with
                // its message.
                if(liveEvent.EventType == LiveEvent.LiveEventType.ECompetitionData) SendCompetitionData();
                else if (liveEvent.EventType == LiveEvent.LiveEventType.ENewResult) SendNewResult();
                else if (liveEvent.EventType == LiveEvent.LiveEventType.ENewSplitTime) SendNewSplitTime();
                else if (liveEvent.EventType == LiveEvent.LiveEventType.ECompetitionsStartTimesChange) SendCompetitionsStartTimeChange();
                else if (liveEvent.EventType == LiveEvent.LiveEventType.EPersonsModify) SendPersonModify();
                else if (liveEvent.EventType == LiveEvent.LiveEventType.EPersonAdd) SendNewPerson();
                else if (liveEvent.EventType == LiveEvent.LiveEventType.ECategoryOrCourseChange) SendCatOrCourseChange();
                else if (liveEvent.EventType == LiveEvent.LiveEventType.EMessage) SendMessage();
                else if (liveEvent.EventType == LiveEvent.LiveEventType.EError) observer.LiveEventSent();
                else if (liveEvent.EventType == LiveEvent.LiveEventType.ECriticalError) observer.LiveEventSent();
                else observer.LiveServiceCommunicationError("UNKNOWN LIVE EVENT TYPE", null);
            }
            catch (Exception ex) {
                observer.LiveServiceCommunicationError(ex.Message, ex);
            }
        }

        /// <summary>
        /// All the senders below follow one pattern: cast WebServiceClass to the type the event
        /// kind implies, wrap it with md5 in a request, then report LiveEventSent on true or an
        /// error with no exception on false. A payload of the wrong type throws
        /// InvalidCastException, which the sender's own catch reports, so SendLiveEvent's catch
        /// never sees it.
        /// </summary>
        private void SendCompetitionData() {
            try {
                // Here the cast runs before the client is created, so a wrong payload fails
                // without building a client.
                LiveManagerCompetition o = (LiveManagerCompetition)liveEvent.WebServiceClass;
                LiveManagerService.ILiveManagerService client = CreateAndInitilizeService();
                SendCompetitionDataRequest req = new SendCompetitionDataRequest() { Md5 = md5, Competition = o };
                bool result = client.SendCompetitionData(ProtobufStream.Serialize(req));
                if (result ) {
                    observer.LiveEventSent();
                } else {
                    observer.LiveServiceCommunicationError("Kantaan vienti epäonnistui", null);      
                }
            }       
           catch (Exception ex) {
                observer.LiveServiceCommunicationError("Error: " + ex.Message, ex);
            }
        }

        private void SendNewResult() {
            try {
                LiveManagerService.ILiveManagerService client = CreateAndInitilizeService();
                LiveManagerNewResult o = (LiveManagerNewResult)liveEvent.WebServiceClass;
                SendNewResultRequest req = new SendNewResultRequest() { Md5 = md5, ResultData = o };
                bool result = client.SendNewResult(ProtobufStream.Serialize(req));
                if (result) {
                    observer.LiveEventSent();
                } else {
                    observer.LiveServiceCommunicationError("Kantaan vienti epäonnistui", null);
                }
            }
            catch (Exception ex) {
                observer.LiveServiceCommunicationError("Error: " + ex.Message, ex);
            }
        }

        private void SendNewSplitTime() {
            try {
                LiveManagerService.ILiveManagerService client = CreateAndInitilizeService();
                LiveManagerNewSplitTime o = (LiveManagerNewSplitTime)liveEvent.WebServiceClass;
                SendNewSplitTimeRequest req = new SendNewSplitTimeRequest() { Md5 = md5, SplitTime = o };
                bool result = client.SendNewSplitTime(ProtobufStream.Serialize(req));
                if (result) {
                    observer.LiveEventSent();
                } else {
                    observer.LiveServiceCommunicationError("Kantaan vienti epäonnistui", null);
                }
            }
            catch (Exception ex) {
                observer.LiveServiceCommunicationError("Error: " + ex.Message, ex);
            }
        }

        private void SendCompetitionsStartTimeChange() {
            try {
                LiveManagerService.ILiveManagerService  client = CreateAndInitilizeService();
                LiveManagerStartTimeChange o = (LiveManagerStartTimeChange)liveEvent.WebServiceClass;
                SendStartTimeChangeRequest req = new SendStartTimeChangeRequest() { Md5 = md5, StartTimeChange = o };
                bool result = client.SendStartTimeChange(ProtobufStream.Serialize(req)) ;
                if (result) {
                    observer.LiveEventSent();
                }
                else {
                    observer.LiveServiceCommunicationError("Kantaan vienti epäonnistui", null);
                }
            }
            catch (Exception ex) {
                observer.LiveServiceCommunicationError("Error: " + ex.Message, ex);
            }
        }



        private void SendPersonModify() {
            try  {
                LiveManagerService.ILiveManagerService  client = CreateAndInitilizeService();
                LiveManagerCompetitorModify o = (LiveManagerCompetitorModify)liveEvent.WebServiceClass;
                SendPersonModifyRequest req = new SendPersonModifyRequest() { Md5 = md5, CompetitorModify = o };
                bool result = client.SendPersonModify(ProtobufStream.Serialize(req)) ;
                if (result) {
                    observer.LiveEventSent();
                } else {
                    observer.LiveServiceCommunicationError("Kantaan vienti epäonnistui", null);
                }
            }
            catch (Exception ex) {
                observer.LiveServiceCommunicationError("Error: " + ex.Message, ex);
            }
        }

        private void SendNewPerson() {
            try {
                LiveManagerService.ILiveManagerService  client = CreateAndInitilizeService();
                LiveManagerNewCompetitor o = (LiveManagerNewCompetitor)liveEvent.WebServiceClass;
                SendNewCompetitorRequest req = new SendNewCompetitorRequest() { Md5 = md5, NewCompetitor = o };
                bool result = client.SendNewCompetitor(ProtobufStream.Serialize(req)) ;
                if (result) {
                    observer.LiveEventSent();
                } else {
                    observer.LiveServiceCommunicationError("Kantaan vienti epäonnistui", null);
                }
            }
            catch (Exception ex) {
                observer.LiveServiceCommunicationError("Error: " + ex.Message, ex);
            }
        }

        private void SendCatOrCourseChange() {
            try {
                LiveManagerService.ILiveManagerService  client = CreateAndInitilizeService();
                LiveManagerCategoryOrCourseChange o = (LiveManagerCategoryOrCourseChange)liveEvent.WebServiceClass;
                SendCatOrCourseChangeRequest req = new SendCatOrCourseChangeRequest() { Md5 = md5, CatOrCourseChange = o };
                bool result = client.SendCatOrCourseChange(ProtobufStream.Serialize(req));
                if (result) {
                    observer.LiveEventSent();
                } else {
                    observer.LiveServiceCommunicationError("Kantaan vienti epäonnistui", null);
                }
            }
            catch (Exception ex) {
                observer.LiveServiceCommunicationError("Error: " + ex.Message, ex);
            }
        }

        /// <summary>
        /// Notification messages take the same accept-or-error path as the data changes above.
        /// </summary>
        private void SendMessage() {
            try {
                LiveManagerService.ILiveManagerService  client = CreateAndInitilizeService();
                LiveManagerNotificationMessage o = (LiveManagerNotificationMessage)liveEvent.WebServiceClass;
                SendNotificationMessageRequest req = new SendNotificationMessageRequest() { Md5 = md5, NotificationMessage = o };
                bool result = client.SendNotificationMessage(ProtobufStream.Serialize(req)) ;
                if (result) {
                    observer.LiveEventSent();
                } else {
                    observer.LiveServiceCommunicationError("Kantaan vienti epäonnistui", null);
                }
            }
            catch (Exception ex) {
                observer.LiveServiceCommunicationError("Error: " + ex.Message, ex);
            }

        }

        private void ReportErrorEvent() {
       
        }       
        #endregion
    }
}
