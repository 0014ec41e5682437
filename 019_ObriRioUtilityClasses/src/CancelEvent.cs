namespace ObriRio.UtilityClasses
{
    /// <summary>
    /// Tyypittää eventin peruutuksen varten
    /// </summary>
    public delegate void CancelEvent();
}
