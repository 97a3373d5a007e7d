/*
 * Declares named lookup of vials in throwing and try forms, plus checks for whether a vial is
 * present and whether any are booked.
 */
namespace Solrato.Platform20.Common.Positioning.RackPositions {
    public interface IVialCollection {
        bool TryGetVial(string name, out Vial returnedVial);
        Vial GetVial(string name);
        bool IsVialPresent(string name);
        bool ContainsAnyBookedVials();
    }
}
