/*
 * Factory that turns raffle settings into either a start-time engine or a competition-number
 * engine. Each method switches on one settings enum and passes on only the settings that the
 * chosen engine's constructor takes. An unrecognised enum value yields null rather than an
 * exception.
 */
using ObriRio.DataAccessLayer;
using ObriRio.RaffleManager.CompNumberEngines;
using ObriRio.RaffleManager.StartTimeEngines;
using ObriRio.UtilityClasses;
using ObriRio.WpfControls.ViewModels;
using System;
using System.Collections.Generic;

namespace ObriRio.RaffleManager
{
    public static class RaffleEngineProvider
    {
        /// <summary>
        /// Basic, HotGroups and Pursuit engines all receive the same caller-supplied Random
        /// instance, and timingAccuracy reaches only PursuitEngine. Callers must handle a null
        /// result.
        /// </summary>
        public static IRaffleEngine GetRaffleEngine(RaffleViewModel settings, Competition.TimingAccuracy timingAccuracy, Random random)
        {
            switch (settings.RaffleType)
            {
                case RaffleViewModel.RaffleTypes.Basic:
                    return new BasicEngine(settings.AdditionalSettingsType, settings.StartingAtSameTime, random);
                case RaffleViewModel.RaffleTypes.HotGroups:
                    return new HotGroupsEngine(settings.HotGroupsRaffleType, settings.HotGroupSize, settings.HotGroupPosition, settings.HotGroupIsRaffled, random);
                case RaffleViewModel.RaffleTypes.Pursuit:
                    return new PursuitEngine(settings.MaxPursuitTime, timingAccuracy, random);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Both engines receive the number order, the unused numbers, the next-days flag, the day
        /// count and the language. Only RunningOrderEngine also receives StartCompetitionNumber and
        /// NumbersInBetween.
        /// </summary>
        public static ICompNoEngine GetCompNoEngine(RaffleViewModel settings, IEnumerable<int> compNosNotInUse, int dayCount, ILanguageProvider language)
        {
            switch (settings.CompetitionNumberSetting)
            {
                case RaffleViewModel.CompetitionNumberSettings.MinCompNo:
                    return new MinCompNoEngine(settings.CompetitionNumberOrder, compNosNotInUse, settings.SetNumbersToNextDays, dayCount, language);
                case RaffleViewModel.CompetitionNumberSettings.RunningOrder:
                    return new RunningOrderEngine(settings.CompetitionNumberOrder, settings.StartCompetitionNumber, settings.NumbersInBetween, compNosNotInUse, settings.SetNumbersToNextDays, dayCount, language);
                default:
                    return null;
            }
        }
    }
}
