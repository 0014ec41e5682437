/*
 * Supplies ports, point templates and stored points for the online settings view, and checks
 * whether a point may be added.
 */
using System.Collections.Generic;
using ObriRio.UtilityClasses;
using ObriRio.WpfControls.Models;

namespace ObriRio.WpfControls.Services
{
    public interface IOnlineSettingsService
    {
        IEnumerable<ComPort> GetComPorts();
        IEnumerable<OnlineSettings> GetSettingTypes();
        IEnumerable<OnlineSettings> GetOnlinePoints();
        bool CanSettingPointBeAdded(OnlineSettings selectedOnlineSetting, IEnumerable<OnlineSettings> onlinePoints);
        void SetProvider(IOnlineSettingsProvider provider);
    }
}
