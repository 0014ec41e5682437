/*
 * Picks the start-order engine and the start-number engine that match the options chosen in a
 * RaffleViewModel. Each factory method maps one enum setting onto one concrete engine and forwards
 * the matching view-model values to its constructor. Both return null for any enum value they do
 * not handle, so callers have to check the result.
 */
using System;
using System.Collections.Generic;
using static ObriRio.DataAccessLayer.Competition;
using ObriRio.WpfControls.ViewModels;
using ObriRio.UtilityClasses;
using ObriRio.RaffleManager.StartTimeEngines;
using ObriRio.RaffleManager.CompNumberEngines;

namespace ObriRio.RaffleManager
{
    /// <summary>
    /// Provides the <see cref="IRaffleEngine"/> and the <see cref="ICompNoEngine"/>
    /// </summary>
    public static class RaffleEngineProvider
    {
        /// <summary>
        /// Creates the correct <see cref="IRaffleEngine"/> based on the current <see cref="RaffleViewModel"/>
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="timingAccuracy"></param>
        /// <param name="random"></param>
        /// <returns></returns>
        public static IRaffleEngine GetRaffleEngine(RaffleViewModel settings, TimingAccuracy timingAccuracy, Random random)
        {
            // The Random passed in goes straight to whichever engine is built. No new instance is
            // created here.
            switch (settings.RaffleType)
            {
                case RaffleViewModel.RaffleTypes.EBasic:
                    return new BasicEngine(settings.AdditionalSettingsType, settings.StartingAtSameTime, random);
                case RaffleViewModel.RaffleTypes.EHotGroups:
                    return new HotGroupsEngine(settings.HotGroupsRaffleType, settings.HotGroupSize, settings.HotGroupPosition, settings.HotGroupIsRaffled, random);
                case RaffleViewModel.RaffleTypes.EPursuit:
                    // MaxPursuitTime is multiplied by 60 before it reaches the pursuit engine.
                    // Only this engine receives the timing accuracy.
                    return new PursuitEngine(settings.MaxPursuitTime * 60, timingAccuracy, random);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Creates the correct <see cref="ICompNoEngine"/> based on the current <see cref="RaffleViewModel"/>
        /// </summary>
        /// <param name="settings"></param>
        /// <param name="compNosNotInUse"></param>
        /// <param name="dayCount"></param>
        /// <param name="language"></param>
        /// <param name="competitionZeroTime"></param>
        /// <returns></returns>
        public static ICompNoEngine GetCompNoEngine(RaffleViewModel settings, IEnumerable<int> compNosNotInUse, int dayCount, ILanguageProvider language, TimeSpan competitionZeroTime)
        {
            // Both number engines receive the unused numbers, the number order, the next-days
            // flag, the day count, the language provider and the competition zero time. Only the
            // running-order engine also takes a start number and the numbers-in-between setting.
            switch (settings.CompetitionNumberSetting)
            {
                case RaffleViewModel.CompetitionNumberSettings.EUseMinCompNoValues:
                    return new MinCompNoEngine(settings.CompetitionNumberOrder, compNosNotInUse, settings.SetNumbersToNextDays, dayCount, language, competitionZeroTime);
                case RaffleViewModel.CompetitionNumberSettings.ERunningOrder:
                    return new RunningOrderEngine(settings.CompetitionNumberOrder, settings.StartCompetitionNumber, settings.NumbersInBetween, compNosNotInUse, settings.SetNumbersToNextDays, dayCount, language, competitionZeroTime);
                default:
                    return null;
            }
        }

        /// <summary>
        /// Returns null for an unhandled number setting. The free numbers and the day count are
        /// passed through unchanged to both engines.
        /// </summary>
        public static ICompNoEngine GetCompNoEngine(RaffleViewModel settings, IEnumerable<int> compNosNotInUse, int dayCount, ILanguageProvider language)
        {
            switch (settings.CompetitionNumberSetting)
            {
                case RaffleViewModel.CompetitionNumberSettings.EUseMinCompNoValues:
                    return new MinCompNoEngine(settings.CompetitionNumberOrder, compNosNotInUse, settings.SetNumbersToNextDays, dayCount, language);
                case RaffleViewModel.CompetitionNumberSettings.ERunningOrder:
                    // Running order also needs the start number and the numbers to leave in
                    // between.
                    return new RunningOrderEngine(settings.CompetitionNumberOrder, settings.StartCompetitionNumber, settings.NumbersInBetween, compNosNotInUse, settings.SetNumbersToNextDays, dayCount, language);
                default:
                    return null;
            }
        }
    }
}
