/*
 * Tells whether chip input is for a new chip or an existing one.
 */
namespace Solrato.Platform20.Control.InstrumentControlPresentation.ChipChangeTool.Models
{
    public enum ChipInputType
    {
        NewChip,
        ExistingChip
    }
}
