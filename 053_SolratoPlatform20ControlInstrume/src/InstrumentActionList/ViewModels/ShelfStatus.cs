/*
 * Shelf states from unused, running, used and reserved up to medium and high alerts. The attribute
 * silences a naming rule for Reserved.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.InstrumentControlPresentation.InstrumentActionList.ViewModels
{
    [SuppressMessage("Naming", "CA1700:Do not name enum values 'Reserved'", Justification = "It denotes a reserved shelf, not a 'reserved for the future' value")]
    public enum ShelfStatus
    {
        NotUsed,
        Running,
        Used,
        Reserved,
        AlertMedium,
        AlertHigh
    }
}
