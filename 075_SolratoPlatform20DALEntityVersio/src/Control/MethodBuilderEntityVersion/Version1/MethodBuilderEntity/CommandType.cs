/*
 * Names the command kinds; Default is pinned to 0 and the rest count up in order, so Aba is 11.
 */
using System;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version1.MethodBuilderEntity
{
    public enum CommandType
    {
        Default = 0, Capture, CarryOverControl, Enhancement, General, Analyte,
        SingleCycleKinetics, SolventCorrectionClassic, Regeneration, Wait, Wash, Aba
    }
}
