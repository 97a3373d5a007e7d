using System.Linq;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version4.MethodBuilderEntity
{
    // please do not change the order of this enum: the order is exported to / imported from several XML files
    // just add to the end of it!
    public enum MethodRunInjectionControlType
    {
        /// <summary>
        /// None is 0 and doubles as the unset value. PositiveControl is 1, NegativeControl 2,
        /// BlankControl 3.
        /// </summary>
        None,
        PositiveControl,
        NegativeControl,
        BlankControl
    }
}
