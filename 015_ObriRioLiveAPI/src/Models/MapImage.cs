/*
 * MapImageInfo describes a tiled map: width, height, tile size, overlap, DPI, zoom range, centre
 * and the map and course show times. MapImageInfoWithTiles adds the tiles themselves, each
 * ImageTile giving its level, X, Y and bytes. MapImage is a whole image with bytes and DPI. Its
 * MapShowTime is a string, unlike the nullable DateTime in MapImageInfo.
 */
using System;
using System.Collections.Generic;
using ObriRioLive.API.Common;

namespace ObriRioLive.API.Models
{
    public class MapImageInfo : IModelClass
    {
        [BsonId][BsonRepresentation(BsonType.ObjectId)] public string Id { get; set; }
        [BsonRepresentation(BsonType.ObjectId)] public string CompetitionId { get; set; }
        public string ImageName { get; set; }
        public int Width { get; set; }
        public int Height { get; set; }
        public int TileSize { get; set; }
        public int Overlap { get; set; }
        public string MimeType { get; set; }
        public int Dpi { get; set; }
        public int MinZoom { get; set; }
        public int MaxZoom { get; set; }
        public double CenterX_LatLng { get; set; }
        public double CenterY_LatLng { get; set; }
        public DateTime? MapShowTime { get; set; }
        public DateTime? CoursesShowTime { get; set; }
        public string CoursesXmlFileNameInServer { get; set; }
        /// <summary>
        /// These two flags carry the BsonIgnore marker and default to false. Nothing in this class
        /// derives them from the show times.
        /// </summary>
        [BsonIgnore] public bool MapEnabled { get; set; }
        [BsonIgnore] public bool CoursesEnabled { get; set; }
        public MapImageInfo() { }
    }
    public class MapImageInfoWithTiles : MapImageInfo, IModelClass
    {
        public List<ImageTile> Tiles { get; set; }
        public MapImageInfoWithTiles() 
        {
            // Tiles starts empty; plain MapImageInfo has no tile list.
            Tiles = new List<ImageTile>();
        }
    }

    public class ImageTile
    {
        public int ImageLevel { get; set; }
        public int X { get; set; }
        public int Y { get; set; }
        public byte[] Bitmap { get; set; }
        public string MimeType { get; set; }
        public ImageTile() { }
    }
    public class MapImage : IModelClass
    {
        public string FileName { get; set; }
        public string MimeType { get; set; }
        public byte[] Bitmap { get; set; }
        public int Dpi { get; set; }
        public string MapShowTime { get; set; }
        public MapImage() { }
    }
}
