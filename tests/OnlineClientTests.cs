using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using ObriRio.CalculationManager;
using ObriRio.DataAccessLayer;
using ObriRio.OnlineClient;
using ObriRio.UtilityClasses;
using Xunit;

public class OnlineClientTests
{
    // The online tab's side: no test read, card lookup in the local data, keeps every new result.
    private class Observer : INewOnlineResultObserver
    {
        public LocalCompetitionData Local;
        public List<OnlineResult> Results = new List<OnlineResult>();
        public bool TestRead { get { return false; } }
        public void TestCard(OnlineResult result) { }
        public void NewResult(OnlineResult result) { lock (Results) Results.Add(result); }
        public void UpdateResult(OnlineResult result) { }
        public PersonContent GetPersonContentByCard(int cardNo) { return new PersonContentProvider(null, null).GetContent(cardNo, -1, Local, ""); }
    }

    // A finish-line reader (038) saves an ELink read of card 101 at 10:45 as an unhandled *.uml
    // file; DataHandler, run on its own thread as OnlineReader.TurnClientOn does and aborted as
    // TurnClientOff does, turns it into a ready-for-database *.xml result of 45:00 for the runner
    // started at 10:00. The course, category and runner are stored as in FinishCardTests.
    [Fact]
    public void FinishReadBecomesResult()
    {
        string dir = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "online_" + Guid.NewGuid().ToString("N"))).FullName;
        CompetitionDatabase db = TestDatabase.Create(dir + ".fdb");
        int day = Database.CurrentCompetitionDay.CompetitionDay;
        SubCategory sub = TestDatabase.AddCourseInCategory(db, out Course course, out Category cat, 100);
        LocalCompetitionData local = new LocalCompetitionData();
        local.categories[cat.Id] = db.GetCategoryByPrimayKey(cat.Id);
        local.courses[course.Id] = db.GetCourseByPrimaryKey(course.Id);
        Person p = new Person(Database.CurrentCompetitionDay) { Name = "Runner", CardNo = 101, CategoryId = cat.Id, SubCategoryId = sub.Id, StartTime = new TimeSpan(10, 0, 0) };
        db.AddNewPerson(p); local.AddPerson(101, p);

        string line = Utilities.FormatEmitLine(DateTime.Today.AddHours(10).AddMinutes(45), 101, "", "C");  // as 038's ELinkCardRead
        new OnlineResult(line, dir, true, "", false, null).SaveAsUnhandledFile();  // as 038's CardRead
        Observer observer = new Observer { Local = local };
        Thread thread = new Thread(new DataHandler(dir, Competition.TimingAccuracy.Second, Competition.TimingAccuracy.Second, observer, null).Begin);
        thread.IsBackground = true; thread.Start();
        for (int i = 0; i < 100 && observer.Results.Count == 0; i++) Thread.Sleep(100);
        thread.Abort();

        OnlineResult result = Assert.Single(observer.Results);
        Assert.Equal(new object[] { 0, 101, "Runner", p.Id, 1, 2700 }, new object[] { result.errorCode, result.cardNo, result.name, result.personId, result.status, result.time });
        Assert.Single(Directory.GetFiles(dir, "*.xml"));
        Assert.Empty(Directory.GetFiles(dir, "*.uml"));
    }
}
