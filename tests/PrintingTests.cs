using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ObriRio.CommunicationClasses;
using ObriRio.DataAccessLayer;
using ObriRio.PrintingEngine;
using ObriRio.UtilityClasses;
using Xunit;

public class PrintingTests
{
    // Stores three finished runners and one without a finish through the DAL, reads the category with
    // CategoryPrints and prints the final results to an HTML file as the result client's PrintObject
    // does: a fresh PrintHandler on PrintMedias.EHtml, then PrintFinalResults with the file path. The
    // startup folder holds the language file and the column layouts (print_layouts.xml, read with
    // Utilities.ReadPrintLayouts as the clients read theirs).
    [Fact]
    public void FinalResultsRenderToHtmlFile()
    {
        string dir = Path.Combine(Path.GetTempPath(), "print_" + Guid.NewGuid().ToString("N"));
        Directory.CreateDirectory(dir);
        CompetitionDatabase db = CompetitionDatabaseCreator.Create(dir + ".fdb", TestDatabase.Password());
        int day = Database.CurrentCompetitionDay.CompetitionDay;
        db.AddCompetition(new Competition(day, "Spring Cup", "Forest", "OK A", DateTime.Today, 1, new TimeSpan(10, 0, 0), "", 0, 1, 1));
        Category cat = new Category("H21", 0, TimeSpan.FromMinutes(2), 10, 15, 0, "", 1, 0, 99, 1, 0, 0, 0, day, 0, TimeSpan.Zero, TimeSpan.Zero);
        db.AddCategory(cat);
        SubCategory sub = new SubCategory("H21", 1, 99, 1, new TimeSpan(10, 0, 0), cat.Id, 1);
        db.AddSubCategory(cat, sub);
        // name, result seconds (0 = still in the forest)
        var runners = new[] { Tuple.Create("Bea Middle", 3000), Tuple.Create("Anna Fast", 2700), Tuple.Create("Cid Slow", 3125), Tuple.Create("Dan Open", 0) };
        foreach (var r in runners)
        {
            Person p = new Person(Database.CurrentCompetitionDay) { Name = r.Item1, Club = "OK B", CategoryId = cat.Id, SubCategoryId = sub.Id, StartTime = new TimeSpan(10, 0, 0) };
            db.AddNewPerson(p);
            if (r.Item2 > 0)
                Assert.True(db.AddFinalResults(new[] { new Results(p.Id, 0, 0, 0, 0, day), new Results(p.Id, 1, 100, r.Item2, 0, day) }, CheckingStatus.OK, "", DateTime.Today.AddHours(11), r.Item2, 0, "", "", "", false));
        }

        string layouts = string.Concat(new[] { "Printer", "Html" }.Select(m => "\n<layout name=\"EFinalResults" + m + "_en\">\n" +
            string.Concat(Enumerable.Range(1, 12).Select(c => c == 3 ? "<start>1</start>\n<end>-20</end>\n" : c == 1 || c == 6 || c == 7 ? "<start>1</start>\n<end>9</end>\n" : "<start>0</start>\n<end>0</end>\n")) + "</layout>"));
        File.WriteAllText(Path.Combine(dir, "print_layouts.xml"), "<layouts>" + layouts + "</layouts>");
        File.WriteAllText(dir + "\\printingengine_languagestrings.xml", "<Strings/>");  // the handler's own path form (MONO_IOMAP maps it)
        Dictionary<string, Dictionary<int, int[]>> printLayouts = new Dictionary<string, Dictionary<int, int[]>>();
        Utilities.ReadPrintLayouts(Path.Combine(dir, "print_layouts.xml"), printLayouts);

        CategoryPrints prints = new CategoryPrints(cat.Id, sub.Id);
        prints.Read(db);
        PrintHandler handler = new PrintHandler(PrintEngine.CreateManualPrinterEngine(dir, "", null), null, PrintMedias.EHtml, "en", dir, null, printLayouts, db.GetCompetition().GetTimingAccuracy(), false);
        string file = Path.Combine(dir, "results.html");
        handler.PrintFinalResults(new[] { prints }, db.GetCompetition(), false, false, file, false, false, false, false, true, "", false, false, true);

        Assert.True(File.Exists(file));
        string[] lines = File.ReadAllLines(file);
        Assert.Contains("Spring Cup", string.Join("\n", lines));
        Assert.Contains(lines, l => l.Contains("1.") && l.Contains("Anna Fast") && l.Contains("45:00"));
        Assert.Contains(lines, l => l.Contains("2.") && l.Contains("Bea Middle") && l.Contains("50:00") && l.Contains("+05:00"));
        Assert.Contains(lines, l => l.Contains("3.") && l.Contains("Cid Slow") && l.Contains("52:05") && l.Contains("+07:05"));
        Assert.DoesNotContain("Dan Open", string.Join("\n", lines));
    }
}
