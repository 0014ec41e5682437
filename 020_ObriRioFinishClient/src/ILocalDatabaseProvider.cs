/*
 * Looks up a person's content locally by card number alone.
 */
namespace ObriRio.FinishClient
{
    public interface ILocalDatabaseProvider
    {
        ObriRio.CalculationManager.PersonContent GetPersonContentByCard(int cardNo);
    }
}
