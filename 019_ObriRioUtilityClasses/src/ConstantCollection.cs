namespace ObriRio.UtilityClasses
{
    /// <summary>
    /// Vakioiden paikka
    /// </summary>
    public static class ConstantCollection
    {
        /// <summary>
        /// Verkkotapahtman ilmaisin
        /// </summary>
        public const bool TRACE = false;

        /// <summary>
        /// Ennakkoasetustiedoston nimi (ei polkua)
        /// </summary>
        public const string PRERACE_CLIENT_SETTINGS_FILE = "PreRaceClient.exe.xml";

        /// <summary>
        /// Kilpailutiedoston nimi (ei polkua)
        /// </summary>
        public const string RACE_CLIENT_SETTINGS_FILE = "RaceClient.exe.xml";

        /// <summary>
        /// Tallennettavan kantatiedoston nimi
        /// </summary>
        public const string LOCALDATABASE_FILE = "\\localcompetition.bin";

        /// <summary>
        /// Card content codes are single-letter strings; code that compares them expects exactly
        /// these values.
        /// </summary>
        public const string CARD_CONTENT_FULL_CONTENT = "X";
        public const string CARD_CONTENT_CARD_NUMBER_AND_LAST_CONTROL = "O";
        public const string CARD_CONTENT_CARD_NUMBER_ONLY = "C";

    }

   
}
