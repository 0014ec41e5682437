/*
 * Provides sample COM ports, setting types and configured online reading points for the online
 * settings view. Every OnlineSettings is built with a null constructor argument and gets its port
 * by enumerating GetComPorts again, so no two settings share a ComPort object.
 */
using System;
using System.Collections.Generic;
using ObriRio.UtilityClasses;
using ObriRio.WpfControls.Models;
using System.Linq;

namespace ObriRio.WpfControls.Services.Mocks
{
    public class MockOnlineSettingsService : IOnlineSettingsService
    {
        /// <summary>
        /// Three ports identified by name only; Port is left unset, unlike the micro service mock.
        /// </summary>
        public IEnumerable<ComPort> GetComPorts()
        {
            yield return new ComPort { FriendlyName = "COM1", ShortName="COM1"};
            yield return new ComPort { FriendlyName = "COM2", ShortName="COM2" };
            yield return new ComPort { FriendlyName = "COM3 - Device", ShortName="COM3" }; 
        }

        /// <summary>
        /// One entry per value of OnlineSettingTypes, in enum order, each reading only time on the
        /// first port; adding an enum value adds an entry here with no other change.
        /// </summary>
        public IEnumerable<OnlineSettings> GetSettingTypes()
        {
            var devices = GetComPorts();

            foreach (OnlineSettings.OnlineSettingTypes type in Enum.GetValues(typeof(OnlineSettings.OnlineSettingTypes)))
            {        
                yield return new OnlineSettings(null)
                {
                    SettingType = type,
                    CardReadingType = OnlineSettings.CardReadingTypes.CardCanOnlyBeReadOnce,
                    ComPort = devices.First()
                };
            }         
        }

        /// <summary>
        /// Five configured points over port indexes 0 to 2; an ElementAt index of 3 or more would
        /// throw, since GetComPorts yields three ports. The two SjBox points leave CardReadingType
        /// unset, and only the third and fifth set Controlpoint.
        /// </summary>
        public IEnumerable<OnlineSettings> GetOnlinePoints()
        {
            var comPorts = GetComPorts();

            yield return new OnlineSettings(null)
            {
                SettingType = OnlineSettings.OnlineSettingTypes.FinishServerTime,
                CardReadingType = OnlineSettings.CardReadingTypes.CardCanBeReadMultipleTimes,
                ComPort = comPorts.ElementAt(2)
            };

            yield return new OnlineSettings(null)
            {
                SettingType = OnlineSettings.OnlineSettingTypes.FinishServerControlpoint,
                CardReadingType = OnlineSettings.CardReadingTypes.CardCanBeReadMultipleTimes,
                ComPort = comPorts.ElementAt(1)
            };

            yield return new OnlineSettings(null)
            {
                SettingType = OnlineSettings.OnlineSettingTypes.FinishServerTime,
                CardReadingType = OnlineSettings.CardReadingTypes.CardCanOnlyBeReadOnce,
                ComPort = comPorts.ElementAt(0),
                Controlpoint = "56"
            };

            yield return new OnlineSettings(null)
            {
                SettingType = OnlineSettings.OnlineSettingTypes.Orienteering_OnlineTime,
                ComPort = comPorts.ElementAt(2)
            };

            yield return new OnlineSettings(null)
            {
                SettingType = OnlineSettings.OnlineSettingTypes.Orienteering_OnlineControlpoint,
                ComPort = comPorts.ElementAt(1),
                Controlpoint = "48"
            };
        }

        /// <summary>
        /// Accepts every point, so duplicate settings are never refused.
        /// </summary>
        public bool CanSettingPointBeAdded(OnlineSettings selectedOnlineSetting, IEnumerable<OnlineSettings> onlinePoints)
        {
            return true;
        }

        public void SetProvider(IOnlineSettingsProvider provider)
        {
            
        }
    }
}
