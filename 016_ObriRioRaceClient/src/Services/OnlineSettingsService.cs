/*
 * Stores online card-reader points in one settings section as numbered groups of six entries, with
 * the point index appended to each key (OnlineType0, ComPort0, and so on). Reading walks the
 * indices upward and stops at the first blank type. Saving first removes the existing groups and
 * then rewrites every point from the provider given to SetProvider, so SetProvider must be called
 * before SaveOnlineSettings. ReadOnlineSettings converts stored points into reader settings by
 * mapping each setting type to a reader type and badge type, and each card reading type to a read
 * mode. CanSettingPointBeAdded checks a new point against the existing ones and shows a message
 * for most rejections.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;

using ObriRio.UtilityClasses;
using ObriRio.WpfControls.Localization;
using ObriRio.WpfControls.Models;
using ObriRio.WpfControls.Services;

namespace ObriRio.RaceClient.Services;

public class OnlineSettingsService : IOnlineSettingsService
{
    /// <summary>
    /// Key names; the point index is appended to each entry name, so point 2's port is stored under
    /// ComPort2.
    /// </summary>
    private static string SettingsSectionOnline = "NewOnlineSection";
    private static string SettingsEntryOnlineType = "OnlineType";
    private static string SettingsEntryComPort = "ComPort";
    private static string SettingsEntryCardReadingType = "CardReadingType";
    private static string SettingsEntryControlpoint = "Controlpoint";
    private static string SettingsEntryCardCanBeReadMultipleTimes = "CardCanBeReadMultipleTimes";
    private static string SettingsEntryELinkSerialNumber = "ELinkSerialNumber";

    /// <summary>
    /// Null until SetProvider runs; SaveOnlineSettings reads the points to persist from here.
    /// </summary>
    private IOnlineSettingsProvider _settingsProvider;
    private ILocalizationProvider _language;
    /// <summary>
    /// Filled by the first GetComPorts call and reused afterwards.
    /// </summary>
    private List<ComPort> _comPorts;
    private ILogProvider _log;

    public OnlineSettingsService(ILogProvider log, ILocalizationProvider language)
    {
        _log = log;
        _language = language;
    }

    public void SetProvider(IOnlineSettingsProvider provider)
    {
        _settingsProvider = provider;
    }

    public IEnumerable<ComPort> GetComPorts()
    {
        // Ports are loaded once per service instance, so ports attached later are not seen by this
        // instance.
        if (_comPorts == null)
        {
            _comPorts = ComPortHandler.LoadComPorts();
        }
        return _comPorts;
    }

    /// <summary>
    /// Yields one blank template per OnlineSettingTypes value, lazily, each defaulting to read-once
    /// cards and an empty serial number.
    /// </summary>
    public IEnumerable<OnlineSettings> GetSettingTypes()
    {
        var comPorts = GetComPorts();
        foreach (OnlineSettings.OnlineSettingTypes onlineSettingTypes in System.Enum.GetValues(typeof(OnlineSettings.OnlineSettingTypes)))
        {
            var newModel = new OnlineSettings(_language)
            {
                SettingType = onlineSettingTypes,
                CardReadingType = OnlineSettings.CardReadingTypes.CardCanOnlyBeReadOnce,
                ComPort = IsELink(onlineSettingTypes) ? new ComPort() : comPorts.First(),
                ELinkSerialNumber = string.Empty,
            };
            yield return newModel;
        }
    }

    private static bool IsELink(OnlineSettings.OnlineSettingTypes settingType)
    {
        return settingType == OnlineSettings.OnlineSettingTypes.ELinkTime ||
               settingType == OnlineSettings.OnlineSettingTypes.ELinkControlpoint;
    }

    /// <summary>
    /// Reads from the settings store on every call; nothing is cached.
    /// </summary>
    public IEnumerable<OnlineSettings> GetOnlinePoints()
    {
        return ReadSettings(_language, _log);
    }

    public void SaveOnlineSettings()
    {
        try
        {
            var section = ObriRio.SettingsHandler.Settings.CreateRaceClientSettings()
                                  .GetSection(SettingsSectionOnline);

            // Delete existing entries
            for (var i = 0; i < 100; i++)
            {
                // Removes one group per iteration, stopping at the first index whose type reads as
                // an empty string or after 100. For example, with three stored points, indices 0
                // to 2 are removed and index 3 ends the loop.
                var onlineType = section.GetEntryValue(SettingsEntryOnlineType + i);
                if (onlineType == string.Empty)
                {
                    break;
                }

                section.RemoveEntry(SettingsEntryOnlineType + i);
                section.RemoveEntry(SettingsEntryComPort + i);
                section.RemoveEntry(SettingsEntryCardReadingType + i);
                section.RemoveEntry(SettingsEntryControlpoint + i);
                section.RemoveEntry(SettingsEntryCardCanBeReadMultipleTimes + i);
                section.RemoveEntry(SettingsEntryELinkSerialNumber + i);
            }

            // Indices restart at 0 and stay contiguous, which ReadSettings needs because it stops
            // at the first gap.
            var index = 0;
            foreach (var point in _settingsProvider.GetOnlinePoints())
            {
                section.SetEntryValue(SettingsEntryOnlineType + index, point.SettingType.ToString());
                // Only the port number is stored; ResolveComPort rebuilds the name as "COM" plus
                // the number when reading.
                section.SetEntryValue(SettingsEntryComPort + index, point.ComPort.Port.ToString());
                section.SetEntryValue(SettingsEntryCardReadingType + index, point.CardReadingType.ToString());
                section.SetEntryValue(SettingsEntryControlpoint + index, point.Controlpoint);
                section.SetEntryValue(SettingsEntryCardCanBeReadMultipleTimes + index,
                                      point.CardCanBeReadMultipleTimes.ToString());
                section.SetEntryValue(SettingsEntryELinkSerialNumber + index, point.ELinkSerialNumber.ToString());
                index++;
            }
        }
        catch (System.Exception ex)
        {
            // Failures are logged and swallowed, so the caller is not told that saving failed.
            Log(MethodInfo.GetCurrentMethod(), ex);
        }
    }

    /// <summary>
    /// Static so that ReadOnlineSettings can use it without an instance; if an exception occurs,
    /// the points read before it are still returned.
    /// </summary>
    private static IEnumerable<OnlineSettings> ReadSettings(ILocalizationProvider languageProvider, ILogProvider log)
    {
        var onlinePoints = new List<OnlineSettings>();

        try
        {
            var section = ObriRio.SettingsHandler.Settings.CreateRaceClientSettings()
                                  .GetSection(SettingsSectionOnline);
            // At most 100 points are read; a blank or whitespace type ends the list.
            for (var i = 0; i < 100; i++)
            {
                var onlineType = section.GetEntryValue(SettingsEntryOnlineType + i);
                if (string.IsNullOrWhiteSpace(onlineType))
                {
                    break;
                }

                var comPort = section.GetEntryValue(SettingsEntryComPort + i);
                // A missing entry defaults to CardCanBeReadMultipleTimes, but text that does not
                // parse falls back to CardCanOnlyBeReadOnce in ResolveCardReadingType.
                var cardReadingType = section.GetEntryValue(SettingsEntryCardReadingType + i,
                                                            OnlineSettings.CardReadingTypes.CardCanBeReadMultipleTimes
                                                                          .ToString());
                var controlpoint = section.GetEntryValue(SettingsEntryControlpoint + i, string.Empty);
                // Only "true" in any letter case gives true; a missing entry or any other text
                // gives false.
                var canBeReadMultipleTimes =
                    section.GetEntryValue(SettingsEntryCardCanBeReadMultipleTimes + i, "false");
                var eLinkNumber = section.GetEntryValue(SettingsEntryELinkSerialNumber + i, string.Empty);
                var point = new OnlineSettings(languageProvider)
                {
                    SettingType = ResolveSettingType(onlineType),
                    ComPort = ResolveComPort(comPort, eLinkNumber),
                    CardReadingType = ResolveCardReadingType(cardReadingType),
                    Controlpoint = controlpoint,
                    CardCanBeReadMultipleTimes = canBeReadMultipleTimes.Equals("true",
                                                                               System.StringComparison.
                                                                                   InvariantCultureIgnoreCase),
                    ELinkSerialNumber = eLinkNumber,
                };
                onlinePoints.Add(point);
            }
        }
        catch (System.Exception ex)
        {
            // The log provider may be null; the exception is then dropped silently.
            log?.Log(MethodInfo.GetCurrentMethod(), ex);
        }

        return onlinePoints;
    }

    /// <summary>
    /// Builds reader settings from the stored points, in stored order, one for each point.
    /// </summary>
    public static IEnumerable<ObriRio.OnlineClient.OnlineReader.Settings> ReadOnlineSettings(ILocalizationProvider languageProvider, ILogProvider log)
    {
        var onlinePoints = new List<ObriRio.OnlineClient.OnlineReader.Settings>();
        foreach (var point in ReadSettings(languageProvider, log))
        {
            // ObriRioPro is the default; the six types listed below switch to EmitReader.
            var readerType = ObriRio.MelviNor.Settings.ReaderTypes.ObriRioPro;
            if (point.SettingType == OnlineSettings.OnlineSettingTypes.MeosSplitTime ||
                point.SettingType == OnlineSettings.OnlineSettingTypes.EmitSplitTime ||
                point.SettingType == OnlineSettings.OnlineSettingTypes.JanItSplitTime ||
                point.SettingType == OnlineSettings.OnlineSettingTypes.FinishServerControlpoint ||
                point.SettingType == OnlineSettings.OnlineSettingTypes.Orienteering_OnlineControlpoint ||
                point.SettingType == OnlineSettings.OnlineSettingTypes.ELinkControlpoint)
            {
                readerType = ObriRio.MelviNor.Settings.ReaderTypes.EmitReader;
            }

            // Only CardCanBeReadMultipleTimes maps to ReadMultiple; CardCanOnlyBeReadOnce maps to
            // ReadOnceIfOther.
            var readMode = ObriRio.MelviNor.Settings.ReadModes.ReadOnceIfOther;
            if (point.CardReadingType == OnlineSettings.CardReadingTypes.CardCanBeReadMultipleTimes)
            {
                readMode = ObriRio.MelviNor.Settings.ReadModes.ReadMultiple;
            }

            onlinePoints.Add(
                             new ObriRio.OnlineClient.OnlineReader.Settings
                             {
                                 ComPort = point.ComPort.Port,
                                 ReaderType = readerType,
                                 ReadMode = readMode,
                                 Controlpoint = point.Controlpoint,
                                 CardCanBeReadMultipleTimes = point.CardCanBeReadMultipleTimes,
                                 BadgeType = GetBadgeType(point),
                                 ELinkSerialNumber = point.ELinkSerialNumber,
                             });
        }

        return onlinePoints;
    }

    /// <summary>
    /// Maps the six types named in the switch to their badge types; every other type, for example
    /// an eLink, Meos or Emit type, gets ObriRioPro.
    /// </summary>
    private static ObriRio.MelviNor.Settings.BadgeTypes GetBadgeType(OnlineSettings setting)
    {
        switch (setting.SettingType)
        {
            case OnlineSettings.OnlineSettingTypes.LiveOResults:
                return ObriRio.MelviNor.Settings.BadgeTypes.LiveOResults;

            case OnlineSettings.OnlineSettingTypes.Orienteering_OnlineTime:
            case OnlineSettings.OnlineSettingTypes.Orienteering_OnlineControlpoint:
                return ObriRio.MelviNor.Settings.BadgeTypes.Orienteering;

            case OnlineSettings.OnlineSettingTypes.FinishServerTime:
            case OnlineSettings.OnlineSettingTypes.FinishServerControlpoint:
                return ObriRio.MelviNor.Settings.BadgeTypes.FinishServer;

            case OnlineSettings.OnlineSettingTypes.JanItSplitTime:
                return ObriRio.MelviNor.Settings.BadgeTypes.JanIt;
        }

        return ObriRio.MelviNor.Settings.BadgeTypes.ObriRioPro;
    }

    private static OnlineSettings.CardReadingTypes ResolveCardReadingType(string cardReadingType)
    {
        // Enum.TryParse also accepts numeric text such as "0", so numbers are read as enum values.
        if (System.Enum.TryParse(cardReadingType, out OnlineSettings.CardReadingTypes readingType))
        {
            return readingType;
        }

        // Unparsable text gives read-once behaviour.
        return OnlineSettings.CardReadingTypes.CardCanOnlyBeReadOnce;
    }

    private static ComPort ResolveComPort(string comPort, string elink)
    {
        if (!string.IsNullOrWhiteSpace(elink))
        {
            return new ComPort();
        }
        // Non-numeric text, or a number outside the short range, gives port 1. For example, "7"
        // yields COM7 and "abc" yields COM1.
        var port = short.TryParse(comPort, out var parsedPort) ? parsedPort : (short)1;
        return new ComPort
        {
            FriendlyName = "COM" + port,
            ShortName = "COM" + port,
            Port = port,
        };
    }

    private static OnlineSettings.OnlineSettingTypes ResolveSettingType(string onlineType)
    {
        if (System.Enum.TryParse(onlineType, out OnlineSettings.OnlineSettingTypes type))
        {
            return type;
        }

        // An unknown type name falls back to LivobriRio rather than dropping the point.
        return OnlineSettings.OnlineSettingTypes.LivobriRio;
    }

    /// <summary>
    /// Checks run in order, and the first one that fails returns false; every check except the
    /// count limit shows a localized message first.
    /// </summary>
    public bool CanSettingPointBeAdded(OnlineSettings selectedOnlineSetting, IEnumerable<OnlineSettings> onlinePoints)
    {
        try
        {
            // Emit split time needs a control code only when cards may be read just once.
            if (selectedOnlineSetting.SettingType == OnlineSettings.OnlineSettingTypes.EmitSplitTime &&
                selectedOnlineSetting.CardReadingType == OnlineSettings.CardReadingTypes.CardCanOnlyBeReadOnce)
            {
                if (string.IsNullOrWhiteSpace(selectedOnlineSetting.Controlpoint))
                {
                    Utilities.OkMessageBox(GetString("ENTER_CONTROLCODE.Text"), MessageBoxIcon.Asterisk);
                    return false;
                }
            }

            // These types always need a control code.
            if (selectedOnlineSetting.SettingType == OnlineSettings.OnlineSettingTypes.MeosSplitTime ||
                selectedOnlineSetting.SettingType == OnlineSettings.OnlineSettingTypes.FinishServerControlpoint ||
                selectedOnlineSetting.SettingType == OnlineSettings.OnlineSettingTypes.Orienteering_OnlineControlpoint)
            {
                if (string.IsNullOrWhiteSpace(selectedOnlineSetting.Controlpoint))
                {
                    Utilities.OkMessageBox(GetString("ENTER_CONTROLCODE.Text"), MessageBoxIcon.Asterisk);
                    return false;
                }
            }

            if (selectedOnlineSetting.SettingType == OnlineSettings.OnlineSettingTypes.ELinkTime ||
                selectedOnlineSetting.SettingType == OnlineSettings.OnlineSettingTypes.ELinkControlpoint)
            {
                if (string.IsNullOrWhiteSpace(selectedOnlineSetting.ELinkSerialNumber))
                {
                    Utilities.OkMessageBox(GetString("ENTER_SERIAL_NUMBER.Text"), MessageBoxIcon.Asterisk);
                    return false;
                }

                // Serial numbers are compared as exact, case-sensitive strings.
                if (onlinePoints.Any(point => point.ELinkSerialNumber == selectedOnlineSetting.ELinkSerialNumber))
                {
                    Utilities.OkMessageBox(GetString("SERIAL_NUMBER_ALREADY_IN_USE.Text"), MessageBoxIcon.Asterisk);
                    return false;
                }
            }

            // The port clash check is skipped when the new point is an eLink type, since eLink
            // points do not use the serial port.
            if (onlinePoints.Any(point => point.ComPort.Port == selectedOnlineSetting.ComPort.Port) &&
                !IsELink(selectedOnlineSetting.SettingType))
            {
                Utilities.OkMessageBox(GetString("SELECTED_COM_PORT_ALREADY_IN_USE.Text"), MessageBoxIcon.Asterisk);
                return false;
            }

            // Rejects the new point without a message when more than 20 points already exist. With
            // exactly 20 existing points, Count is 20, the check passes, and a 21st point is
            // allowed.
            if (onlinePoints.Count() > 20)
            {
                return false;
            }

            return true;
        }
        catch (System.Exception ex)
        {
            // Any exception, such as a null setting, is logged and the point is rejected.
            Log(MethodInfo.GetCurrentMethod(), ex);
            return false;
        }
    }

    private string GetString(string name)
    {
        return _language.GetLocalizedString(name);
    }

    private void Log(MethodBase method, System.Exception ex)
    {
        // Tolerates a null log provider.
        _log?.Log(method, ex);
    }
}
