using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ObriRio.CalculationManager;
using ObriRio.DataAccessLayer;
using Xunit;

public class SplitTimesTests
{
    // Stores a course (31, 32, 33, finish 100) and a runner's card punches (record 0 = clear, last =
    // status punch 250) through the DAL, lets ResultsRecalculator fill the race times and saves them
    // as the repair client does, then reads the punches back and builds the split times table as the
    // repair client's SplitGrid and the receipt printers do (CalculationsHandler.GetSplitTimesTable).
    private static List<List<string>> StoredSplits(int[] card)
    {
        CompetitionDatabase db = TestDatabase.Create(Path.Combine(Path.GetTempPath(), "split_" + Guid.NewGuid().ToString("N") + ".fdb"));
        int day = Database.CurrentCompetitionDay.CompetitionDay;
        SubCategory sub = TestDatabase.AddCourseInCategory(db, out Course course, out Category cat, 31, 32, 33, 100);
        Person p = new Person(Database.CurrentCompetitionDay) { Name = "Runner", CategoryId = cat.Id, SubCategoryId = sub.Id, StartTime = new TimeSpan(10, 0, 0), CheckingStatus = CheckingStatus.OK };
        db.AddNewPerson(p);
        Results[] punches = Enumerable.Range(0, card.Length / 2).Select(i => new Results(p.Id, i, card[2 * i], card[2 * i + 1], 0, day)).ToArray();
        Assert.True(db.AddFinalResults(punches, CheckingStatus.OK, "", DateTime.Today.AddHours(10).AddSeconds(card[card.Length - 1]), 0, 0, "", "", "", false));

        Course stored = db.GetCourseByPrimaryKey(course.Id);
        Dictionary<Controlpoint, bool> infos = stored.ControlpointInfos.Values.ToDictionary(ci => ci.Controlpoint, ci => ci.IsMeaningful > 0);
        p = db.GetPersonsOfCurrentDay(cat.Id, "").Single();  // with its stored card reading time
        ResultsRecalculator calc = ResultsRecalculator.Create(p, db.GetResultsOfPerson(p.Id), db.GetCategoryByPrimayKey(cat.Id), stored.ControlPoints, "250 NOT FOUND", Competition.TimingAccuracy.Second, infos);
        Assert.True(calc.Calculate(), calc.Message);
        db.AddFinalResults(calc.NewResults, calc.NewCheckingStatus, calc.CheckingDescription, calc.CardReadingTime, calc.NewResultTime, calc.NewPenalty, "", "", "", false);

        List<List<string>> table;
        Assert.True(CalculationsHandler.GetSplitTimesTable(db.GetResultsOfPerson(p.Id), stored.ControlPoints, null, out table, Competition.TimingAccuracy.Second, infos, true, false));
        return table;
    }

    // Columns: 0 order, 2 punched code, 4 split text, 5 result text, 6 colour (1 green = punched,
    // 3 red = missing), 9 split seconds. The last row is the card's status punch 250.
    [Fact]
    public void CompleteCardListsSplitTimes()
    {
        List<List<string>> table = StoredSplits(new[] { 0, 0, 31, 600, 32, 1250, 33, 1800, 100, 2700, 250, 2760 });
        Assert.Equal(new[] { "0", "1", "2", "3", "4", "5" }, table.Select(r => r[0]));
        Assert.Equal(new[] { "31", "32", "33", "100" }, table.Skip(1).Take(4).Select(r => r[2]));
        Assert.All(table.Skip(1).Take(4), r => Assert.Equal("1", r[6]));
        Assert.Equal(new[] { "600", "650", "550", "900", "60" }, table.Skip(1).Select(r => r[9]));
        Assert.Equal("10:50", table[2][4]);
        Assert.Equal("15:00", table[4][4]);
        Assert.Equal("0:45:00", table[4][5]);
    }

    [Fact]
    public void MissingControlIsRedInSplits()
    {
        List<List<string>> table = StoredSplits(new[] { 0, 0, 31, 800, 33, 2400, 100, 3300, 250, 3320 });
        Assert.Equal(new[] { "1", "3", "1", "1", "0" }, table.Skip(1).Select(r => r[6]));
        Assert.Equal(new[] { "32", "-", "-" }, new[] { table[2][1], table[2][2], table[2][4] });
        Assert.Equal("-", table[3][4]);  // no split to 33 after the missing 32
        Assert.Equal("15:00", table[4][4]);
        Assert.Equal("0:55:00", table[4][5]);
    }
}
