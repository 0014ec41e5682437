/*
 * Banner is a stored banner with its image bytes, MIME type and OrderNo within a competition.
 * BannerInfo keeps only the id, file name, target URL and alt text. LiveManagerCompetition.Banners
 * holds BannerInfo, so banner lists there carry no image data.
 */
using ObriRioLive.API.Common;

namespace ObriRioLive.API.Models
{
    public class Banner : IModelClass
    {
        [BsonId][BsonRepresentation(BsonType.ObjectId)] public string Id { get; set; }
        [BsonRepresentation(BsonType.ObjectId)] public string CompetitionId { get; set; }
        public int OrderNo { get; set; }
        public string FileName { get; set; }
        public string TargetUrl { get; set; }
        public string AltText{ get; set; }
        public string MimeType { get; set; }
        public byte[] Bitmap { get; set; }
        public Banner() { }
    }
    public class BannerInfo : IModelClass
    {
        [BsonId][BsonRepresentation(BsonType.ObjectId)] public string Id { get; set; }
        public string FileName { get; set; }
        public string TargetUrl { get; set; }
        public string AltText { get; set; }
        public BannerInfo() { }
    }
}
