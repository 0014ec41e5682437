using System.Collections.Generic;
using System.Linq;

namespace ObriRio.PluginInterfaces
{
    /// <summary>
    /// Receives one complete register read: header, categories, clubs and persons together.
    /// </summary>
    public delegate void EventSaveRunnersToRegister(PluginRunnerRegisterInfo registerInfo, List<PluginRunnerRegisterCategory> categories, List<PluginRunnerRegisterClub> clubs, List<PluginRunnerRegisterPerson> persons);

    public interface IPluginRunnerRegister
    {
        /// <summary>
        /// Should return the name of the register to be shown in the setup view. Is directly sent to ObriRio.
        /// </summary>
        /// <param name="langCode">2-letter lowercase Language code for which language ObriRio is using</param>
        string getRegisterName(string langCode);

        /// <summary>
        /// Should return which key identifies a person uniquely in the register.
        /// </summary>
        PersonUniqueKey getPersonUniqueKey(); 
                                              
        /// <summary>
        /// Starts the Plugin (gets and sends runners to ObriRio)
        /// </summary>
        /// <param name="languageCode">2-letter lowercase Language code for which language ObriRio is using</param>
        /// <param name="existingDbCreationDate">Runner database creation date in ObriRio, null if it has not yet been copied to ObriRio.</param>
        /// <param name="eventSaveRunnersToRegisters">Link to the function to send the runners to. This must be called for every runner list read from the internet</param>
        void start(string languageCode, string existingDbCreationDate, EventSaveRunnersToRegister eventSaveRunnersToRegisters);
    }

    /// <summary>
    /// Values are fixed at 1 and 2, so changing them alters what a stored number means.
    /// </summary>
    public enum PersonUniqueKey { 
        licenseNumber = 1,
        surnameAndFirstnameAndClub = 2
    }

    /// <summary>
    /// Gender numbers of PluginRunnerRegisterPerson.gender: 0 unknown, 1 male, 2 female, as
    /// Utilities.genderAsInt gives them.
    /// </summary>
    public enum PluginGender {
        Male = 1,
        Female = 2
    }
}
