/*
 * List entry whose ToString gives its display text, with an integer status that is fixed when it
 * is created.
 */
namespace ObriRio.RepairClient
{
    public class SearchListBoxItem
    {
        int status;
        public int Status { get { return status; } }

        string text = "";
        public SearchListBoxItem(string text, int status)
        {
            this.text = text;
            this.status = status;
        }

        public override string ToString()
        {
            return text;
        }
    }
}
