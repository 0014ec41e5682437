/*
 * Creates a new database file, stores a course, a category and a person in it, and reads each one
 * back.
 */
using System;
using System.IO;
using ObriRio.DataAccessLayer;
using Xunit;

public class DataAccessLayerTests
{
    [Fact]
    public void CreateDatabaseAndAddCourseCategoryCompetitor()
    {
        string file = Path.Combine(Path.GetTempPath(), "dal_" + Guid.NewGuid().ToString("N") + ".fdb");
        CompetitionDatabase db = CompetitionDatabaseCreator.Create(file, TestDatabase.Password());

        db.AddCourse(new Course("C1", 4.5, 120, 1));
        Assert.Equal("C1", db.GetCourse("C1").Name);

        Category category = new Category("H21", 0, TimeSpan.FromMinutes(2), 10, 15, 0, "", 1, 0, 99, 1, 0, 0, 0, 1, 0, TimeSpan.Zero, TimeSpan.Zero);
        db.AddCategory(category);
        // Reads the stored row through a separate DbCategory, so the check sees the NAME column
        // rather than the object just added.
        DbCategory readCategory = new DbCategory(db.ConnectionString);
        Assert.True(readCategory.LoadByPrimaryKey(category.Id));
        Assert.Equal("H21", readCategory.NAME);

        Person p = new Person(Database.CurrentCompetitionDay);
        p.Name = "Runner";
        db.AddNewPerson(p);
        // AddNewPerson fills in the Id of the object passed to it.
        Assert.True(p.Id > 0);
        Assert.Equal("Runner", db.GetPersonByPrimaryKey(p.Id).Name);
    }
}
