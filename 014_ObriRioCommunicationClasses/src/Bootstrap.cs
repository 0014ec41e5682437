/*
 * Run first by the programs' main forms: builds the program's one MEF container, so the parts
 * exported from the program folder are found when the form then asks MEFContainer for them.
 */
namespace ObriRio.UtilityClasses
{
    public static class Bootstrap
    {
        public static void Initialize()
        {
            MEFContainer.Initialize();
        }
    }
}
