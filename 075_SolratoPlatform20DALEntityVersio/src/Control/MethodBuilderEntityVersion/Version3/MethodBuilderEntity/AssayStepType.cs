using System;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Common;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version3.MethodBuilderEntity
{
    // please do not change the order of this enum: the order is exported to / imported from several XML files
    // just add to the end of it!
    public enum AssayStepType
    {
        /// <summary>
        /// There are seven members, Conditioning 0 to Immobilization 6, with Analysis 2. New step
        /// types go after Immobilization.
        /// </summary>
        Conditioning
        , Startup
        , Analysis
        , SolventCorrection
        , General
        , RmaxControl
        , Immobilization
    }
}
