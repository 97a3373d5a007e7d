/*
 * Byte-backed chip spot states, from None at 0 to Aborted at 7, each value set by position.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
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
