using ObriRioLive.API.Common;

namespace ObriRioLive.API.Models
{
    public class TrackingPoint : IModelClass
    {
        [BsonRepresentation(BsonType.ObjectId)] public string CompetitionId { get; set; }
        public int ControlpointProId { get; set; }
        public string Code { get; set; }
        public string Name { get; set; }

        public TrackingPoint() { }
    }
    public class TrackingPointResult : IModelClass
    {
        public int ProPersonId { get; set; }
        /// <summary>
        /// ProId and mongo Trackingpoint Id are the same
        /// </summary>
        public int ControlpointProId { get; set; }
        /// <summary>
        /// Ei lähetetä pro serveriltä
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Ei lähetetä pro serveriltä
        /// </summary>
        public int Position { get; set; }
        public int ResultTime { get; set; }
        /// <summary>
        /// Ei lähetetä pro serveriltä
        /// </summary>
        public int Difference { get; set; }
        public TrackingPointResult() {}
        public TrackingPointResult(LiveManagerTrackingPointResult managerTrackingPointResult)
        {
            this.ProPersonId = managerTrackingPointResult.ProPersonId;
            this.ControlpointProId = managerTrackingPointResult.ControlpointProId;
            this.ResultTime = managerTrackingPointResult.ResultTime;
        }
    }
    public class LiveManagerTrackingPointResult : IModelClass
    {
        public int ProPersonId { get; set; }
        public int ResultTime { get; set; }
        /// <summary>
        /// ProId and mongo Trackingpoint Id are the same
        /// </summary>
        public int ControlpointProId { get; set; }
        public LiveManagerTrackingPointResult() {}
    }
}
