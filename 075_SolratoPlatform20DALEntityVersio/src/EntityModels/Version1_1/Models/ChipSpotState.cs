/*
 * Chip spot states backed by a byte, with implicit values from None at 0 to Aborted at 7.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    using System;
    
    public enum ChipSpotState : byte
    {
        None,
        Unused,
        Active,
        Reference,
        ActivatedDeactivated,
        Unmodified,
        Undefined,
        Aborted
    }
}
