using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity
{
    // please do not change the order of this enum: the order is exported to / imported from several XML files
    // just add to the end of it!
    public enum CommandType
    {
        /// <summary>
        /// Default = 0 anchors the count and each following member adds one, so Wash is 10, Aba 11
        /// and Dual 12.
        /// </summary>
        Default = 0,
        Capture,
        CarryOverControl,
        Enhancement,
        General,
        Analyte,
        SingleCycleKinetics,
        SolventCorrectionClassic,
        Regeneration,
        Wait,
        Wash,
        Aba,
        Dual
    }
}
