/*
 * Runs one basic random start-time draw end to end against a fresh Firebird database holding one
 * category of five runners. The stub UI lets the engine run without prompts and records what it
 * reports. Afterwards the test checks that there were no errors, that completion was reported
 * once, and that the stored start times are contiguous.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ObriRio.DataAccessLayer;
using ObriRio.RaffleManager;
using ObriRio.RaffleManager.StartTimeEngines;
using ObriRio.WpfControls.ViewModels;
using Xunit;

public class RaffleTests
{
    // Answers the engine as the raffle form does when the user accepts every drawn order.
    private class AcceptingUi : IRaffleUiProvider
    {
        /// <summary>
        /// ShowError adds an entry here and stops the draw, so a failed draw leaves its error and
        /// exception text for the assertion.
        /// </summary>
        public List<string> Errors = new List<string>();
        /// <summary>
        /// Incremented by each Complete call; exactly one is expected after a successful draw.
        /// </summary>
        public int Completed;
        public RaffleBase.ContinueRaffle ShowRaffleOrderChangeForm(List<Person> order, Category category, SubCategory subCat, bool lastCategory, bool hotGroup, Course course, int fixedStart, int fixedEnd) { return RaffleBase.ContinueRaffle.EContinue; }
        public RaffleBase.ContinueRaffle ShowError(RaffleBase.RaffleErrors error, Category category, bool lastCategory, Exception ex) { Errors.Add(error + " " + ex); return RaffleBase.ContinueRaffle.EStop; }
        public void Complete() { Completed++; }
    }

    // Draws the start times of one category as the pre-race client's RaffleForm does: engine from
    // RaffleEngineProvider (basic, random order), RaffleContentProvider over the database, Begin with
    // the selected categories, StartAsync; then reads the persons back from the database.
    [Fact]
    public void BasicDrawGivesEveryoneAStartTimeAtTheCategoryInterval()
    {
        // A unique file name per run keeps each test on its own database.
        CompetitionDatabase db = TestDatabase.Create(Path.Combine(Path.GetTempPath(), "raffle_" + Guid.NewGuid().ToString("N") + ".fdb"));
        int day = Database.CurrentCompetitionDay.CompetitionDay;
        Category cat = new Category("H21", 0, TimeSpan.FromMinutes(2), 10, 15, 0, "", 1, 0, 99, 1, 0, 0, 0, day, 0, TimeSpan.Zero, TimeSpan.Zero);
        db.AddCategory(cat);
        TimeSpan firstStart = new TimeSpan(10, 30, 0);
        db.AddSubCategory(cat, new SubCategory("H21", 1, 99, 1, firstStart, cat.Id, 1));
        // The number of entries sets how many start slots are expected.
        string[] clubs = { "OK A", "OK A", "OK B", "OK C", "OK B" };
        for (int i = 0; i < clubs.Length; i++)
            db.AddNewPerson(new Person(Database.CurrentCompetitionDay) { Name = "Runner " + i, Club = clubs[i], CategoryId = cat.Id });

        RaffleViewModel settings = new RaffleViewModel(null) { RaffleType = RaffleViewModel.RaffleTypes.EBasic, AdditionalSettingsType = RaffleViewModel.AdditionalSettings.ERandom, StartingAtSameTime = 1 };
        // The fixed seed 7 makes the random order repeatable between runs.
        IRaffleEngine engine = RaffleEngineProvider.GetRaffleEngine(settings, db.GetCompetition().GetTimingAccuracy(), new Random(7));
        AcceptingUi ui = new AcceptingUi();
        RaffleContentProvider provider = new RaffleContentProvider(db, null, ui);
        provider.Begin(db.GetCategoriesOfCurrentDay(), Enumerable.Empty<Person>());
        // Wait returns false after 60 seconds, so a draw that does not finish fails the test
        // instead of hanging it.
        Assert.True(engine.StartAsync(provider).Wait(TimeSpan.FromSeconds(60)));

        Assert.Empty(ui.Errors);
        Assert.Equal(1, ui.Completed);
        Person[] drawn = db.GetPersonsOfCurrentDay(cat.Id, "");
        Assert.Equal(clubs.Length, drawn.Length);
        Assert.All(drawn, p => Assert.True(p.StartTime.HasValue, p.Name + " has no start time"));
        // Sorting makes the check independent of who got which slot; for five runners the expected
        // times are 10:30, 10:32, 10:34, 10:36 and 10:38.
        Assert.Equal(Enumerable.Range(0, clubs.Length).Select(i => firstStart + TimeSpan.FromMinutes(2 * i)), drawn.Select(p => p.StartTime.Value).OrderBy(t => t));
    }
}
