/*
 * Pairs an integer ID with an SQL text; both are plain settable properties.
 */
namespace ObriRio.DataAccessLayer
{
    public class Transaction
    {
        public int ID { get; set; }
        public string Sql { get; set; }

        public Transaction()
        {
        }
    }
}
