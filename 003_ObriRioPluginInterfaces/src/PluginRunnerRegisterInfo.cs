/*
 * Carries the register's name, creation date and info text, passed as the first argument of the
 * save-runners callback; the values are stored exactly as given.
 */
namespace ObriRio.PluginInterfaces
{
    public sealed class PluginRunnerRegisterInfo
    {
        public string name = "";
        public string creationDate = "";
        public string infoText = "";

        public PluginRunnerRegisterInfo(string name, string creationDate, string infoText)
        {
            this.name = name;
            this.creationDate = creationDate;
            this.infoText = infoText;
        }
    }
}
