/*
 * Sends a competition and one new result to a local live API server, then reads the competition
 * back. It checks that the result reached the stored runner. The Observer sets one AutoResetEvent
 * on every callback, so each WaitOne waits for the next report. The whole exchange returns a
 * single pipe-joined string, which the fact compares in full.
 */
using System;
using System.Configuration;
using System.Threading;
using LiveApi;
using ObriRio.LiveManager;
using ObriRioLive.API.Models;
using Xunit;

public class LiveTests
{
    // The live tab's side: records what the live service reports back.
    private class Observer : ILiveObserver, ILiveEventObserver
    {
        /// <summary>
        /// Auto-reset, so each wait consumes one callback and the three requests are awaited in
        /// turn.
        /// </summary>
        public readonly AutoResetEvent Done = new AutoResetEvent(false);
        public LiveManagerCompetition Received;
        /// <summary>
        /// Collects error text; on success it stays empty, which is why the expected string begins
        /// with a separator.
        /// </summary>
        public string Error = "";
        public void IsValidVersionForLive(LiveService.VersionCheckResult checkResult) { Done.Set(); }
        public void LiveConnectionTimedOut() { Done.Set(); }
        public void NoDataForGivenLiveId(int liveId) { Done.Set(); }
        public void LiveCompetitionReceived(LiveManagerCompetition data) { Received = data; Done.Set(); }
        public void LiveServiceRequestSent() { Done.Set(); }
        public void LiveServiceCommunicationError(string error, Exception ex) { Error += error; Done.Set(); }
        public void LiveFileSendProgressStep(int totalSteps) { Done.Set(); }
        public void LiveEventSent(LiveEvent liveEvent) { Done.Set(); }
        public void LiveEventSentFailed(LiveEvent liveEvent, Exception ex) { Error += "event failed"; Done.Set(); }
    }

    // Runs in a fresh domain on the test config: under Mono, once System.Web (the printing engine's
    // HttpUtility) ran in the runner's domain, app settings read empty there.
    public class Run : MarshalByRefObject
    {
        public string SendCompetitionAndResult()
        {
            // The program's "LiveApiAddress" setting (tests/App.config) says where the live API is.
            string address = ConfigurationManager.AppSettings["LiveApiAddress"];
            // The same key is given to the server and to every client service below.
            using (var server = new LiveApiServer(address + "/", "key"))
            {
                server.Start();
                var observer = new Observer();
                var competition = new LiveManagerCompetition { Name = "Rastiviesti", LiveId = 42 };
                competition.Persons.Add(new LiveManagerPerson { ProId = 7, Name = "Anna Virtanen" });
                LiveService.CreateCommunicationService(observer, "key").SendCompetitionData("hash", competition, 42);
                observer.Done.WaitOne(10000);
                // Id 7 matches the ProId of the runner sent above, so the result lands on that
                // runner.
                var person = new ObriRio.DataAccessLayer.Person(new ObriRio.DataAccessLayer.Day(1, 1)) { Id = 7, ResultTime = 3600, PenaltyCount = 1 };
                LiveService.CreateEventsSendingService(observer, "hash", 42, "key").SendLiveEvent(LiveEvent.CreateNewResult(person, null, null, null));
                observer.Done.WaitOne(10000);
                // Cleared so that only the read-back can set Received.
                observer.Received = null;
                LiveService.CreateCommunicationService(observer, "key").GetCompetitionOfLiveId(42, "hash");
                observer.Done.WaitOne(10000);
                var c = observer.Received;
                // Returns only the error text when nothing came back. Otherwise it returns the
                // error text, the address, the name, whether the checksum matches the MD5 of live
                // id 42 and "hash", and the runner's name, time and penalty count.
                return c == null ? observer.Error : string.Join("|", observer.Error, address, c.Name, c.Md5Checksum == LiveService.CalculateLiveMD5(42, "hash"), c.Persons[0].Name, c.Persons[0].ResultTime, c.Persons[0].PenaltyCount);
            }
        }
    }

    [Fact]
    public void CompetitionAndResultReachTheLiveServer()
    {
        Assert.Equal("|http://localhost:48763/api|Rastiviesti|True|Anna Virtanen|3600|1", IsolatedDomain.Run<Run>(run => run.SendCompetitionAndResult()));
    }
}
