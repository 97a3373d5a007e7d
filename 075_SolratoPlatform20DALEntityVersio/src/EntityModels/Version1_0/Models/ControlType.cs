/*
 * Control kinds, from None at 0 to BlankControl at 3, in declaration order.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_0.Models
{
    public enum ControlType
    {
        None,
        PositiveControl,
        NegativeControl,
        BlankControl
    }
}
