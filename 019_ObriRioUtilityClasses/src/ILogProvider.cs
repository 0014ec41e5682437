namespace ObriRio.UtilityClasses
{
    /// <summary>
    /// Mahdollistaa lokin lisäyksen raportteihIN
    /// </summary>
    public interface ILogProvider
    {
        /// <summary>
        /// Lisää lokitietoa raporttille
        /// </summary>
        /// <param name="description">Kuvaus</param>
        void FireLog(string description);
    }
}
