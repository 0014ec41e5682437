// Named error numbers for ErrorHandler.ReportError (the "_N" keys of the ErrorMessages resource).
// The values are those the older copies of the callers pass as plain numbers.
namespace ObriRio.WindowsMessages
{
    public static class ErrorMessages
    {
        /// <summary>Saving an edited row to the database failed.</summary>
        public const int UPDATE_DATABASE_FAILED = 1;

        /// <summary>Writing a change of several records (such as swapped legs) to the database failed.</summary>
        public const int WRITE_TO_DATABASE_FAILED = 168;
    }
}
