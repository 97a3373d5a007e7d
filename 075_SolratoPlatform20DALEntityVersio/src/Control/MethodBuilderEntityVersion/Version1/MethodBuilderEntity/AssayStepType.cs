/*
 * Lists the seven assay step kinds, numbered 0 to 6 in declaration order.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity
{
    public enum AssayStepType
    {
        Conditioning, Startup, Analysis, SolventCorrection,
        General, RmaxControl, Immobilization
    }
}
