/*
 * Control kinds; None is 0 and is the default value.
 */
namespace Solrato.Platform20.DAL.Entity.Version.Old.EntityModels.Version1_1.Models
{
    public enum ControlType
    {
        None,
        PositiveControl,
        NegativeControl,
        BlankControl
    }
}
