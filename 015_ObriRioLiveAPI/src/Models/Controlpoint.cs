/*
 * Controlpoint carries a control's code, split length, X and Y coordinates and type, but no id.
 * ControlpointDb adds an Id marked BsonId, and LiveManagerControlpoint adds a tracking point name.
 */
using System;
using ObriRioLive.API.Common;

namespace ObriRioLive.API.Models
{
    public class Controlpoint : IModelClass
    {
        [BsonRepresentation(BsonType.ObjectId)] public string CompetitionId { get; set; }
        public int ProId { get; set; }
        public string Code { get; set; }
        public int SplitLength { get; set; }
        public double X { get; set; }
        public double Y { get; set; }
        public int Type { get; set; }
        public Controlpoint(){}
    }
    public class ControlpointDb : Controlpoint
    {
        [BsonId]
        [BsonRepresentation(BsonType.ObjectId)] public string Id { get; set; }
        public ControlpointDb() {}
    }
    public class LiveManagerControlpoint : Controlpoint, IModelClass
    {
        public string TrackingPointName { get; set; }
        public LiveManagerControlpoint() {}
    }
}
