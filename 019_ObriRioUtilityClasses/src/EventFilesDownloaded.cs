namespace ObriRio.UtilityClasses
{
    /// <summary>
    /// Event handler for event files
    /// </summary>
    /// <param name="downloadState">After the files have been downloaded this int contains the error code</param>
    public delegate void EventFilesDownloaded(int downloadState);
}
