using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.MethodBuilderEntity
{
    // please do not change the order of this enum: the order is exported to / imported from several XML files
    // just add to the end of it!
    public enum AssayStepType
    {
        /// <summary>
        /// Conditioning is 0 and ChannelNormalization is 8. Immobilization is 6 and Calibration 7,
        /// so nothing may be inserted before them.
        /// </summary>
        Conditioning
        , Startup
        , Analysis
        , SolventCorrection
        , General
        , RmaxControl
        , Immobilization
        , Calibration
        , ChannelNormalization
    }
}
