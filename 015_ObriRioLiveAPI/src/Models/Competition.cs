/*
 * Competition holds a competition's own fields. LiveManagerCompetition adds counts, map and course
 * show times, server file names, and lists of documents, banners, courses, categories and persons.
 * Each class has a constructor that copies the twelve Competition fields from the other.
 * Converting to Competition therefore drops every extra field, and converting back leaves them at
 * their defaults. A field added to Competition must be added to both copy constructors, or it is
 * lost in that direction.
 */
using System;
using System.Collections.Generic;
using ObriRioLive.API.Common;

namespace ObriRioLive.API.Models
{
    public class Competition : IModelClass
    {
        [BsonId][BsonRepresentation(BsonType.ObjectId)] public string Id { get; set; }
        public int LiveId { get; set; }
        public string Name { get; set; }
        public string Location { get; set; }
        public string Organizer { get; set; }
        /// <summary>
        /// These dates are nullable, so a competition with no date or update time holds null rather
        /// than DateTime.MinValue.
        /// </summary>
        public DateTime? CompetitionDate { get; set; }
        public DateTime? LastUpdated { get; set; }
        public string Md5Checksum { get; set; }
        public string NullTime { get; set; }
        public string CompetitionWebpage { get; set; }
        public int TimingAccuracy { get; set; }
        public int CompetitionType { get; set; }
        public Competition() { }
        public Competition(LiveManagerCompetition managerCompetition)
        {
            this.Id = managerCompetition.Id;
            this.LiveId = managerCompetition.LiveId;
            this.Name = managerCompetition.Name;
            this.Location = managerCompetition.Location;
            this.Organizer = managerCompetition.Organizer;
            this.CompetitionDate = managerCompetition.CompetitionDate;
            this.LastUpdated = managerCompetition.LastUpdated;
            this.Md5Checksum = managerCompetition.Md5Checksum;
            this.NullTime = managerCompetition.NullTime;
            this.CompetitionWebpage = managerCompetition.CompetitionWebpage;
            this.TimingAccuracy = managerCompetition.TimingAccuracy;
            this.CompetitionType = managerCompetition.CompetitionType;
        }
    }

    /// <summary>
    /// Competition + Documents + Banners + Courses + Categories + Persons
    /// </summary>
    public class LiveManagerCompetition : Competition, IModelClass
    {
        /// <summary>
        /// These counts are plain properties, not computed from Persons, Categories or Courses.
        /// They stay 0 until set and can differ from the list sizes.
        /// </summary>
        public int CompetitorCount { get; set; }
        public int CategoryCount { get; set; }
        public int CourseCount { get; set; }

        /// <summary>
        /// Null means no show time has been set. MapImageInfo carries the same pair, and nothing
        /// here keeps the two in step.
        /// </summary>
        public DateTime? MapShowTime { get; set; }
        public DateTime? CoursesShowTime { get; set; }

        public string MapFileNameInServer { get; set; }
        public string CoursesXmlFileNameInServer { get; set; }

        public List<Document> Documents { get; set; }
        public List<BannerInfo> Banners { get; set; }
        public List<LiveManagerCourse> Courses { get; set; } 
        public List<LiveManagerCategory> Categories { get; set; }
        public List<LiveManagerPerson> Persons { get; set; }

        /// <summary>
        /// Every list starts empty, so a new or converted competition can be filled with Add
        /// without null checks.
        /// </summary>
        public LiveManagerCompetition()
        {
            Documents = new List<Document>();
            Banners = new List<BannerInfo>();
            Courses = new List<LiveManagerCourse>();
            Categories = new List<LiveManagerCategory>();
            Persons = new List<LiveManagerPerson>();
        }
        /// <summary>
        /// this() creates the empty lists first. Only the Competition fields are then copied, so
        /// show times and file names stay null and counts stay 0.
        /// </summary>
        public LiveManagerCompetition(Competition c) : this()
        {
            this.Id = c.Id;
            this.LiveId = c.LiveId;
            this.Name = c.Name;
            this.Location = c.Location;
            this.Organizer = c.Organizer;
            this.CompetitionDate = c.CompetitionDate;
            this.LastUpdated = c.LastUpdated;
            this.Md5Checksum = c.Md5Checksum;
            this.NullTime = c.NullTime;
            this.CompetitionWebpage = c.CompetitionWebpage;
            this.TimingAccuracy = c.TimingAccuracy;
            this.CompetitionType = c.CompetitionType;
        }
    }
}
