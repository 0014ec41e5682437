using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ObriRio.CalculationManager;
using ObriRio.DataAccessLayer;
using ObriRio.FinishClient;
using Xunit;

public class FinishCardTests
{
    // The finish screen's side of a card read: keeps the events DataHandler sends, prints nothing.
    private class Observer : ICardReadObserver
    {
        public List<ReadingEventArgs> Events = new List<ReadingEventArgs>();
        public PersonContent GetRightPerson(bool couldNotDetermineCard, string[] emitFields) { return new PersonContent(); }
        public bool ListboxContains(CompetitorInfo competitor, bool selectItem) { return false; }
        public void ThreadEvent(ReadingEventArgs args, bool beginInvoke) { Events.Add(args); }
        public void PrintSplitTimes(out CardReaderControl.EPrintingPreferences print, out bool errorsToPaper) { print = CardReaderControl.EPrintingPreferences.PRINT_NO_PRINT; errorsToPaper = false; }
        public bool UseNewContent() { return true; }
        public PersonContent GetPersonOfAnotherLeg(Person competitor, string[] emitFields) { return null; }
    }

    // Stores a course (31, 32, 33, finish 100), a category and two runners with cards through the
    // DAL, copies them into the LocalCompetitionData the race client hands to its finish screen, and
    // feeds each read card line (type X, card, read time, code/time pairs ending with status punch
    // 250) to DataHandler with a PersonContentProvider lookup, as CardReaderControl does.
    [Fact]
    public void ReadCardIsCheckedAgainstCourse()
    {
        string dir = Path.Combine(Path.GetTempPath(), "finish_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        CompetitionDatabase db = TestDatabase.Create(dir + ".fdb");
        int day = Database.CurrentCompetitionDay.CompetitionDay;
        SubCategory sub = TestDatabase.AddCourseInCategory(db, out Course course, out Category cat, 31, 32, 33, 100);
        LocalCompetitionData local = new LocalCompetitionData();
        local.categories[cat.Id] = db.GetCategoryByPrimayKey(cat.Id);
        local.courses[course.Id] = db.GetCourseByPrimaryKey(course.Id);
        foreach (var r in new[] { Tuple.Create("Full", 101), Tuple.Create("Miss", 102) })
        {
            Person p = new Person(Database.CurrentCompetitionDay) { Name = r.Item1, CardNo = r.Item2, CategoryId = cat.Id, SubCategoryId = sub.Id, StartTime = new TimeSpan(10, 0, 0) };
            db.AddNewPerson(p);
            local.AddPerson(r.Item2, p);
        }

        Observer observer = new Observer();
        PersonContentProvider contents = new PersonContentProvider(null, null);
        DataHandler handler = new DataHandler(new Provider(c => contents.GetContent(c, -1, local, "")), "", dir, observer, null, "en", dir, 0, null, true, false, 0, Competition.TimingAccuracy.Second, Competition.TimingAccuracy.Second, null);
        string read = DateTime.Today.AddHours(10).AddSeconds(2760).ToString("d.M.yyyy HH:mm:ss.fff", System.Globalization.CultureInfo.InvariantCulture);
        handler.BadgeData = "X,0,0,101,0," + read + ",0,0,0,0,0,31,600,32,1250,33,1800,100,2700,250,2760";
        handler.DoHandleEmitData();
        handler.BadgeData = "X,0,0,102,0," + read + ",0,0,0,0,0,31,600,33,1800,100,2700,250,2760";
        handler.DoHandleEmitData();

        Assert.Equal(new[] { "EStatusProposal", "EStatusProposal" }, observer.Events.Select(e => e.Event.ToString()));
        CompetitorInfo full = observer.Events[0].Competitor, miss = observer.Events[1].Competitor;
        Assert.Equal(new[] { "Full", "Miss" }, new[] { full.name, miss.name });
        Assert.Equal(CompetitorInfo.Status.EOk, full.status);
        Assert.Equal(2700, full.time);  // 45:00 = card read 10:46 - start 10:00 - 60 s from finish to reader
        Assert.Equal(CompetitorInfo.Status.EDisqProposal, miss.status);
    }

    private class Provider : ILocalDatabaseProvider
    {
        private readonly Func<int, PersonContent> get;
        public Provider(Func<int, PersonContent> get) { this.get = get; }
        public PersonContent GetPersonContentByCard(int cardNo) { return get(cardNo); }
    }
}
