/*
 * Runs one category through the program's result pipeline. Runners and raw punches are stored,
 * then each runner is recalculated against the stored course and the new results are saved back.
 * Finally the category is read back and ranked. The recalculation reads the punches stored by the
 * first AddFinalResults call, so the two saving passes must keep this order.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ObriRio.CalculationManager;
using ObriRio.CalculationManager.Individual;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using Xunit;

public class CalculationTests
{
    // Stores a course (31, 32, 33, finish 100), a category and three runners with their card punches
    // (record 0 = clear, last = status punch 250) through the DAL, recalculates each runner as the
    // repair client does (ResultsRecalculator), saves with AddFinalResults, reads the category back
    // with CategoryPrints and ranks it with FinalResultsCalculator.
    [Fact]
    public void StoredPunchesGivePlacesAndTimes()
    {
        // A fresh database file per run keeps this test's runners apart from those of other tests.
        CompetitionDatabase db = TestDatabase.Create(Path.Combine(Path.GetTempPath(), "calc_" + Guid.NewGuid().ToString("N") + ".fdb"));
        int day = Database.CurrentCompetitionDay.CompetitionDay;
        SubCategory sub = TestDatabase.AddCourseInCategory(db, out Course course, out Category cat, 31, 32, 33, 100);

        // name, start minute, card read (seconds after 10:00), punches (code, time); Slow misses 32
        var runners = new[] {
            Tuple.Create("Second", 2, 3150, new[] { 0, 0, 31, 700, 32, 1500, 33, 2200, 100, 3000, 250, 3030 }),
            Tuple.Create("First", 0, 2760, new[] { 0, 0, 31, 600, 32, 1200, 33, 1800, 100, 2700, 250, 2760 }),
            Tuple.Create("Slow", 4, 3560, new[] { 0, 0, 31, 800, 33, 2400, 100, 3300, 250, 3320 }) };
        foreach (var r in runners)
        {
            Person p = new Person(Database.CurrentCompetitionDay) { Name = r.Item1, CategoryId = cat.Id, SubCategoryId = sub.Id, StartTime = new TimeSpan(10, r.Item2, 0), CheckingStatus = CheckingStatus.OK };
            db.AddNewPerson(p);
            // Turns the flat array into records: record i takes code r.Item4[2i] and time
            // r.Item4[2i+1], so First's twelve numbers become records 0 to 5.
            Results[] punches = Enumerable.Range(0, r.Item4.Length / 2).Select(i => new Results(p.Id, i, r.Item4[2 * i], r.Item4[2 * i + 1], 0, day)).ToArray();
            Assert.True(db.AddFinalResults(punches, CheckingStatus.OK, "", DateTime.Today.AddHours(10).AddSeconds(r.Item3), 0, 0, "", "", "", false));
        }

        Course stored = db.GetCourseByPrimaryKey(course.Id);
        // Maps each course control to whether its IsMeaningful value is above zero, the form the
        // recalculator takes.
        Dictionary<Controlpoint, bool> infos = stored.ControlpointInfos.Values.ToDictionary(ci => ci.Controlpoint, ci => ci.IsMeaningful > 0);
        foreach (Person p in db.GetPersonsOfCurrentDay(cat.Id, ""))
        {
            ResultsRecalculator calc = ResultsRecalculator.Create(p, db.GetResultsOfPerson(p.Id), db.GetCategoryByPrimayKey(cat.Id), stored.ControlPoints, "250 NOT FOUND", Competition.TimingAccuracy.Second, infos);
            Assert.True(calc.Calculate(), calc.Message);
            db.AddFinalResults(calc.NewResults, calc.NewCheckingStatus, calc.CheckingDescription, calc.CardReadingTime, calc.NewResultTime, calc.NewPenalty, "", "", "", false);
        }

        CategoryPrints prints = new CategoryPrints(cat.Id, sub.Id);
        prints.Read(db);
        // Only Slow, who skipped control 32, is proposed for disqualification.
        Assert.Equal(1, prints.DisqProposalCount);
        List<PersonFinalResult> places = new FinalResultsCalculator(null).CalculateFinalResults(prints.OK.Where(p => p.CheckingStatus == CheckingStatus.OK).ToList()).ToList();
        Assert.Equal(new[] { "First", "Second" }, places.Select(f => f.Person.Name));
        Assert.Equal(new[] { 1, 2 }, places.Select(f => f.Position));
        // Each time equals the runner's finish punch 100 time, even though Second started at 10:02
        // and not at 10:00.
        Assert.Equal(new[] { 2700, 3000 }, places.Select(f => f.Person.ResultTime));  // 45:00 and 50:00
        // 3000 - 2700 = 300 seconds behind First.
        Assert.Equal(300, places[1].BehindBest);
        Person slow = prints.OK.Single(p => p.Name == "Slow");
        Assert.Equal(CheckingStatus.DisqProposal, slow.CheckingStatus);
        // The disqualification proposal still keeps Slow's time of 3300, the finish punch time.
        Assert.Equal(3300, slow.ResultTime);
    }
}
