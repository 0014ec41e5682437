/*
 * Describes a leg switch within one category from one person and leg to another. UpdateLocalDb
 * hands it to TeamResultsUpdater.SwitchLegs, only for relay competitions.
 */
using System;

namespace ObriRio.PreRaceClient.Server
{
    [Serializable]
    public class LegSwitchWrapper
    {
        public int CategoryId { get; }
        public int FromPersonId { get; }
        public int FromLegNo { get; }
        public int ToPersonId { get; }
        public int ToLegNo { get; }

        public LegSwitchWrapper(int categoryId, int fromPersonId, int fromLegNo, int toPersonId, int toLegNo)
        {
            CategoryId = categoryId;
            FromPersonId = fromPersonId;
            FromLegNo = fromLegNo;
            ToPersonId = toPersonId;
            ToLegNo = toLegNo;
        }
    }
}
