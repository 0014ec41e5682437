/*
 * Uploads a banner image. It reads the file, records the image's MIME type on the banner,
 * re-encodes the image into the banner's byte array and posts the banner to
 * competitions/{md5}/banners. Only 201 Created counts as success.
 */
using ObriRioLive.API.Models;
using RestSharp;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Net;

namespace ObriRio.LiveManager.ServerCommunication.Api
{
    public static class SendFile
    {
        public static bool Execute(string filePath, Banner banner, string md5, string apiKey)
        {
            var bitmap = (Bitmap)Image.FromFile(filePath, true);
            string mimeType = GetMimeType(bitmap);
            banner.MimeType = mimeType;
            // PNG and GIF keep their format; any other decoded type, such as BMP, is saved as JPEG
            // bytes.
            var imageFormat = ImageFormat.Jpeg;
            if (banner.MimeType == "image/png")
            {
                imageFormat = ImageFormat.Png;
            } else if (banner.MimeType == "image/gif")
            {
                imageFormat = ImageFormat.Gif;
            }
            banner.Bitmap = BitmapToByteArray(bitmap, imageFormat);

            var request = Rest.WithBody(Rest.WithUrlSegment(Rest.PostRequest("competitions/{md5}/banners", apiKey), 
                "md5", md5), banner);
            IRestResponse response = Rest.Client().Execute<Banner>(request);
            // A 200 reply returns false here; only Created counts.
            return response.StatusCode == HttpStatusCode.Created;
        }

        private static string GetMimeType(Bitmap bitmap)
        {
            ImageFormat format = bitmap.RawFormat;
            // Matches the file's raw format against the installed decoders; First throws
            // InvalidOperationException when none matches.
            return ImageCodecInfo.GetImageDecoders().First(c => c.FormatID == format.Guid).MimeType;
        }

        private static byte[] BitmapToByteArray(Bitmap bitmap, ImageFormat format)
        {
            using (var memoryStream = new MemoryStream())
            {
                bitmap.Save(memoryStream, format);
                return memoryStream.ToArray();
            }
        }
    }
}
