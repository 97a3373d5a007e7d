/*
 * Command kinds with Default pinned to 0; Dual, declared last, is 12, and appending new kinds
 * keeps every existing number.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version10.MethodBuilderEntity
{
    public enum CommandType
    {
        Default = 0, Capture, CarryOverControl, Enhancement, General, Analyte,
        SingleCycleKinetics, SolventCorrectionClassic, Regeneration, Wait, Wash, Aba, Dual
    }
}
