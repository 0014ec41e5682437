/*
 * Request bodies for the manager. One removes a file, given an int Type and a name. The other sets
 * a file's show time, which arrives as a string.
 */
using System;

namespace ObriRioLive.API.Models
{
    public class RemoveFileRequest
    {
        public int Type { get; set; }
        public string FileName { get; set; }
        public RemoveFileRequest() { }
    }

    public class UpdateFileShowingTimeRequest
    {
        public string FileName { get; set; }
        public string ShowTime { get; set; }
        public UpdateFileShowingTimeRequest() { }
    }
}
