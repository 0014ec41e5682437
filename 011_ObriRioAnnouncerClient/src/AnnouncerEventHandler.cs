namespace ObriRio.AnnouncerClient
{
    /// <summary>
    /// Represents the method that will handle AnnouncerControls events.
    /// </summary>
    public delegate void AnnouncerEventHandler(object sender, AnnouncerEventArgs e);
}
