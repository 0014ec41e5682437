namespace ObriRio.UtilityClasses.Sportident
{
    /// <summary>
    /// Status values as they are stored in PERSON_DAY.CHECKINGSTATUS.
    /// </summary>
    public static class EnumConvert
    {
        /// <summary>
        /// A person who has not run the day: no status set yet (Person.CHECKING_STATUS_NOT_SET),
        /// or marked as not started (Person.CHECKING_STATUS_NOT_STARTED).
        /// </summary>
        public enum CheckingStatus
        {
            NOT_PARTICIPATED = 0,
            NOT_PARTICIPATED_EARLIER = 5
        }
    }
}
