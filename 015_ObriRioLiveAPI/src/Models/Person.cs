/*
 * Person is one competitor, linked by CompetitionId, CategoryId and CourseId. It carries card and
 * competition numbers, start time, result, position, status, split results and tracking point
 * results. LiveManagerPerson adds category and course names and a list of
 * LiveManagerTrackingPointResult, and can be built by copying a Person. SplitResult is one row per
 * control, with split and total times, positions, differences, lengths and speeds.
 */
using System.Collections.Generic;
using ObriRioLive.API.Common;

namespace ObriRioLive.API.Models
{
    public class Person : IModelClass
    {
        [BsonId][BsonRepresentation(BsonType.ObjectId)] public string Id { get; set; }
        [BsonRepresentation(BsonType.ObjectId)] public string CompetitionId { get; set; }
        [BsonRepresentation(BsonType.ObjectId)] public string CategoryId { get; set; }
        [BsonRepresentation(BsonType.ObjectId)] public string CourseId { get; set; }
        public int ProId { get; set; }
        public string Name { get; set; }
        public string Club { get; set; }

        public int License { get; set; }
        public int CardNo { get; set; }
        public int CompetitionNo { get; set; }

        /// <summary>
        /// StartTime is kept as a string, while ResultTime and TimeDiff are ints.
        /// </summary>
        public string StartTime { get; set; }

        public int PenaltyCount { get; set; }
        public bool Outsider { get; set; }
        /// <summary>
        /// Sijoitus
        /// </summary>
        public int Position { get; set; }
        /// <summary>
        /// Tulosaika
        /// </summary>
        public int ResultTime { get; set; }
        public int TimeDiff { get; set; }
        /// <summary>
        /// Status is a plain int with no enum type attached.
        /// </summary>
        public int Status { get; set; }
        public List<SplitResult> SplitResults { get; set; }
        public List<TrackingPointResult> TrackingpointResults { get; set; }
        public Person()
        {
            // Both lists start empty, so results can be added without null checks.
            SplitResults = new List<SplitResult>();
            TrackingpointResults = new List<TrackingPointResult>();
        }
    }
    /// <summary>
    /// Person + Split_Journeys + Trackingpoint_Journeys
    /// </summary>
    public class LiveManagerPerson : Person
    {
        public string CategoryName { get; set; }
        public string CourseName { get; set; }
        public List<LiveManagerTrackingPointResult> ProTrackingpointResults { get; set; }
        public LiveManagerPerson()
        {
            // Replaces the lists the base constructor has already created with new empty ones, and
            // adds the empty ProTrackingpointResults.
            SplitResults = new List<SplitResult>();
            TrackingpointResults = new List<TrackingPointResult>();
            ProTrackingpointResults = new List<LiveManagerTrackingPointResult>();
        }
        /// <summary>
        /// this() runs first. SplitResults and TrackingpointResults are then shared by reference
        /// with p, so a change through either object shows in both. CategoryName and CourseName
        /// stay null, and ProTrackingpointResults stays empty.
        /// </summary>
        public LiveManagerPerson(Person p) : this()
        {
            this.Id = p.Id;
            this.CompetitionId = p.CompetitionId;
            this.CategoryId = p.CategoryId;
            this.CourseId = p.CourseId;
            this.ProId = p.ProId;
            this.Name = p.Name;
            this.Club = p.Club;
            this.License = p.License;
            this.CardNo = p.CardNo;
            this.CompetitionNo = p.CompetitionNo;
            this.StartTime = p.StartTime;
            this.PenaltyCount = p.PenaltyCount;
            this.Outsider = p.Outsider;
            this.Position = p.Position;
            this.ResultTime = p.ResultTime;
            this.TimeDiff = p.TimeDiff;
            this.Status = p.Status;
            this.SplitResults = p.SplitResults;
            this.TrackingpointResults = p.TrackingpointResults;
        }
    }

    public class SplitResult : IModelClass
    {
        public int ControlOrderNo { get; set; }
        public string ControlCode { get; set; }
        public int TotalTime { get; set; }
        public int SplitTime { get; set; }
        public int TotalPosition { get; set; }
        public int SplitPosition { get; set; }
        /// <summary>
        /// Differences and speeds are strings while times and positions are ints, so their text
        /// format is decided wherever they are filled.
        /// </summary>
        public string TotalDifference { get; set; }
        public string SplitDifference { get; set; }
        public double TotalLength { get; set; }
        public double SplitLength { get; set; }
        public string TotalSpeed { get; set; }
        public string SplitSpeed { get; set; }
        public SplitResult() {}
    }
}
