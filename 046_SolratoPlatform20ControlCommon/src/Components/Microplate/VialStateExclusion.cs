/*
 * Chooses whether vial-state handling includes every state or leaves out locking.
 */
namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    public enum VialStateExclusion
    {
        IncludeAllStates,
        ExcludeLocking
    }
}
