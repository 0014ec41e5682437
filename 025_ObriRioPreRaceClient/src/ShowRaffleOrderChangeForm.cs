/*
 * Declares callbacks that take a person order list by reference, so a handler can replace it; the
 * second adds fixed competitors, a position and a sort direction.
 */
using System.Collections;

namespace ObriRio.PreRaceClient
{
    public delegate void ShowRaffleOrderChangeForm(ref ArrayList personOrder, string catName, bool showInOkButton);

    public delegate void ShowRaffleOrderChangeForm2(
            ref ArrayList personOrder,
            string catName,
            bool showInOkButton,
            ref ArrayList fixedCompetitors,
            int fixedPosition,
            bool fixedCompetitorsOrderIsAsc);
}
