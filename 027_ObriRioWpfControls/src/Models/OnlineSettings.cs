/*
 * One online card reading point: what kind of point it is, the serial port or eLink device it
 * reads from, how cards are read and the control code it stands for. The localization provider
 * gives the text shown for the point type.
 */
using ObriRio.UtilityClasses;
using ObriRio.WpfControls.Localization;

namespace ObriRio.WpfControls.Models
{
    public class OnlineSettings
    {
        public enum OnlineSettingTypes
        {
            LivobriRio,
            LiveOResults,
            MeosSplitTime,
            EmitSplitTime,
            JanItSplitTime,
            FinishServerTime,
            FinishServerControlpoint,
            Orienteering_OnlineTime,
            Orienteering_OnlineControlpoint,
            ELinkTime,
            ELinkControlpoint
        }

        public enum CardReadingTypes
        {
            CardCanOnlyBeReadOnce,
            CardCanBeReadMultipleTimes
        }

        private readonly ILocalizationProvider _language;

        public OnlineSettings(ILocalizationProvider language)
        {
            _language = language;
        }

        public OnlineSettingTypes SettingType { get; set; }
        public CardReadingTypes CardReadingType { get; set; }
        public ComPort ComPort { get; set; }
        public string Controlpoint { get; set; }
        public bool CardCanBeReadMultipleTimes { get; set; }
        public string ELinkSerialNumber { get; set; }

        /// <summary>
        /// Localized name of the point type, or the enum name when no provider was given.
        /// </summary>
        public string SettingTypeText
        {
            get
            {
                return _language != null ? _language.GetLocalizedString(SettingType + ".Text") : SettingType.ToString();
            }
        }

        /// <summary>
        /// A copy sharing the same ComPort object, used when a chosen template is added as a point.
        /// </summary>
        public OnlineSettings ShallowCopy()
        {
            return (OnlineSettings)MemberwiseClone();
        }

        public override string ToString()
        {
            return SettingTypeText;
        }
    }
}
