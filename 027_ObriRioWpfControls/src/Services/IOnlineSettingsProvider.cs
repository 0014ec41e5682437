/*
 * Gives the online points currently listed in the online settings view.
 */
using System.Collections.Generic;
using ObriRio.WpfControls.Models;

namespace ObriRio.WpfControls.Services
{
    public interface IOnlineSettingsProvider
    {
        IEnumerable<OnlineSettings> GetOnlinePoints();
    }
}
