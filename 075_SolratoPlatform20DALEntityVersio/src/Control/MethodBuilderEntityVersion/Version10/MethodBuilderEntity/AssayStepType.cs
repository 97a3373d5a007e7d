/*
 * Assay step kinds numbered 0 to 8 in order; Calibration is 7 and ChannelNormalization 8.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity
{
    public enum AssayStepType
    {
        Conditioning, Startup, Analysis, SolventCorrection,
        General, RmaxControl, Immobilization, Calibration, ChannelNormalization
    }
}
