/*
 * Holds one category sent to the save-runners callback: a name, a gender number and a minimum and
 * maximum age, stored by the constructor unchecked.
 */
namespace ObriRio.PluginInterfaces
{
    public sealed class PluginRunnerRegisterCategory
    {
        public string name = "";
        public int gender = 0;
        public int ageMin = 0;
        public int ageMax = 0;

        public PluginRunnerRegisterCategory(string name, int gender, int ageMin, int ageMax)
        {
            this.name = name;
            this.gender = gender;
            this.ageMin = ageMin;
            this.ageMax = ageMax;
        }
    }
}
