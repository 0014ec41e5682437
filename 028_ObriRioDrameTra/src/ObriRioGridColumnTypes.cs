// Column type markers of ObriRioGrid: passed as typeof(...) to AddColumn/InsertColumn/SetColumnType
// to pick the cell kind. ComboStandard/ComboExclusive give combo cells (free text / list only);
// LongTimeSpan/ShortTimeSpan give text cells whose time text is checked with
// Utilities.GetTimeFromShortString (long or short form).

namespace ObriRio.DrameTra
{
    public abstract partial class ObriRioGrid
    {
        /// <summary>Combo box column whose text may also be typed freely.</summary>
        public class ComboStandard
        {
        }

        /// <summary>Combo box column that only accepts its list values.</summary>
        public class ComboExclusive
        {
        }

        /// <summary>Time column in the long text form.</summary>
        public class LongTimeSpan
        {
        }

        /// <summary>Time column in the short text form.</summary>
        public class ShortTimeSpan
        {
        }
    }
}
