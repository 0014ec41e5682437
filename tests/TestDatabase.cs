using System;
using System.IO;
using ObriRio.DataAccessLayer;

// Test helper: competition databases on the local Firebird server (service firebird3.0 start), whose
// SYSDBA password is read from /etc/firebird/3.0/SYSDBA.password.
internal static class TestDatabase
{
    public static string Password()
    {
        foreach (string line in File.ReadAllLines("/etc/firebird/3.0/SYSDBA.password"))
            if (line.StartsWith("ISC_PASSWORD="))
                return line.Substring("ISC_PASSWORD=".Length).Trim('"');
        return "masterkey";
    }

    // A new database holding the current day's competition "Test", starting at 10:00.
    public static CompetitionDatabase Create(string file)
    {
        CompetitionDatabase db = CompetitionDatabaseCreator.Create(file, Password());
        db.AddCompetition(new Competition(Database.CurrentCompetitionDay.CompetitionDay, "Test", "", "", DateTime.Today, 1, new TimeSpan(10, 0, 0), "", 0, 1, 1));
        return db;
    }

    // Stores course A of the given control codes (the last one the finish) and category H21 whose one
    // subcategory, starting at 10:00, runs that course.
    public static SubCategory AddCourseInCategory(CompetitionDatabase db, out Course course, out Category cat, params int[] codes)
    {
        int day = Database.CurrentCompetitionDay.CompetitionDay;
        course = new Course("A", 5.0, 100, day);
        foreach (int code in codes)
        {
            Controlpoint cp = new Controlpoint(code.ToString(), code, day);
            db.AddControlpoint(cp);
            course.AddControlpoint(cp);
        }
        db.AddCourse(course);
        cat = new Category("H21", 0, TimeSpan.FromMinutes(2), 10, 15, 0, "", 1, 0, 99, 1, 0, 0, 0, day, 0, TimeSpan.Zero, TimeSpan.Zero);
        db.AddCategory(cat);
        SubCategory sub = new SubCategory("H21", 1, 99, 1, new TimeSpan(10, 0, 0), cat.Id, 1);
        sub.AddCourseId(course.Id);
        db.AddSubCategory(cat, sub);
        return sub;
    }
}
