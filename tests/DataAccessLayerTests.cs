using System;
using System.IO;
using ObriRio.DataAccessLayer;
using Xunit;

public class DataAccessLayerTests
{
    // Needs the local Firebird server (service firebird3.0 start); the SYSDBA password is read
    // from /etc/firebird/3.0/SYSDBA.password.
    private static string Password()
    {
        foreach (string line in File.ReadAllLines("/etc/firebird/3.0/SYSDBA.password"))
            if (line.StartsWith("ISC_PASSWORD="))
                return line.Substring("ISC_PASSWORD=".Length).Trim('"');
        return "masterkey";
    }

    [Fact]
    public void CreateDatabaseAndAddCourseCategoryCompetitor()
    {
        string file = Path.Combine(Path.GetTempPath(), "dal_" + Guid.NewGuid().ToString("N") + ".fdb");
        CompetitionDatabase db = CompetitionDatabaseCreator.Create(file, Password());

        db.AddCourse(new Course("C1", 4.5, 120, 1));
        Assert.Equal("C1", db.GetCourse("C1").Name);

        DbCategory dbCategory = new DbCategory(db.ConnectionString);
        dbCategory.AddNew();
        dbCategory.NAME = "H21";
        dbCategory.COMPETITION_ID = 1;
        dbCategory.Save();
        DbCategory readCategory = new DbCategory(db.ConnectionString);
        Assert.True(readCategory.LoadByPrimaryKey(dbCategory.ID));
        Assert.Equal("H21", readCategory.NAME);

        Person p = new Person(Database.CurrentCompetitionDay);
        p.Name = "Runner";
        Assert.True(db.AddPersonToDay(Database.CurrentCompetitionDay, p, out bool connected, true));
        Assert.True(p.Id > 0);
    }
}
