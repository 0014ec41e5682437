/*
 * Category is a competition class with its course ids and tracking points. LiveManagerCategory
 * adds course names and can be built from a Category by copying its fields.
 */
using System.Collections.Generic;
using ObriRioLive.API.Common;

namespace ObriRioLive.API.Models
{
    public class Category : IModelClass
    {
        [BsonId][BsonRepresentation(BsonType.ObjectId)] public string Id { get; set; }
        [BsonRepresentation(BsonType.ObjectId)] public string CompetitionId { get; set; }
        public string Name { get; set; }
        public string FirstStartTime { get; set; }
        public double Length { get; set; }
        public double ClimbAmount { get; set; }
        public int ProId { get; set; }
        public List<string> CourseIds { get; set; }
        public List<TrackingPoint> TrackingPoints { get; set; }
        public int Order { get; set; }
        public Category()
        {
            // Both lists start empty, so code can add to them without a null check.
            CourseIds = new List<string>();
            TrackingPoints = new List<TrackingPoint>();
        }
    }
    public class LiveManagerCategory : Category 
    {
        public List<string> CourseNames { get; set; }
        public LiveManagerCategory() {
            // The base constructor has already created TrackingPoints; this replaces it with
            // another empty list. CourseIds keeps the list the base constructor made.
            TrackingPoints = new List<TrackingPoint>();
            CourseNames = new List<string>();
        }
        /// <summary>
        /// this() runs first. CourseIds and TrackingPoints are then taken by reference, so the new
        /// object and c share those lists and a change through one is seen by the other.
        /// CourseNames stays empty.
        /// </summary>
        public LiveManagerCategory(Category c) : this()
        {
            this.Id = c.Id;
            this.CompetitionId = c.CompetitionId;
            this.Name = c.Name;
            this.FirstStartTime = c.FirstStartTime;
            this.Length = c.Length;
            this.ClimbAmount = c.ClimbAmount;
            this.ProId = c.ProId;
            this.CourseIds = c.CourseIds;
            this.TrackingPoints = c.TrackingPoints;
            this.Order = c.Order;
        }
    }
}
