/*
 * Holds an error's number and description, both as strings; handlers may overwrite either before
 * returning.
 */
namespace AxZalriVia
{
    public class __ZalriVia_ErrorEvent
    {
        public __ZalriVia_ErrorEvent(string no, string description)
        {
            this.no = no;
            this.description = description;
        }

        public string no;
        public string description;
    }
}
