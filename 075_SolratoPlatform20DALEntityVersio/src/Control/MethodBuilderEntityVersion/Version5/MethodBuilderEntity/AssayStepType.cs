using System;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity
{
    // please do not change the order of this enum: the order is exported to / imported from several XML files
    // just add to the end of it!
    public enum AssayStepType
    {
        /// <summary>
        /// There are nine members, Conditioning 0 to ChannelNormalization 8, with Immobilization 6
        /// and Calibration 7. New step types go last.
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
