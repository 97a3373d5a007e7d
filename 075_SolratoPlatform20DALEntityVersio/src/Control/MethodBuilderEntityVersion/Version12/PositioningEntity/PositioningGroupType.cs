/*
 * Holds the same 24 names in the same order as the Version11 and Version7 enums, so each name
 * carries the same number in all three, counted from 0.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version12.PositioningEntity
{
    // please append new entries to the end of the enum implementation
    public enum PositioningGroupType
    {
        /// <summary>
        /// Default is 0 and Ligand is 17. A member appended at the end would take 24 and leave the
        /// existing numbers unchanged.
        /// </summary>
        Default
        , Analyte
        , SingleCycleKinetics
        , AbaSolution
        , Capture
        , Enhancement
        , Regeneration
        , SolventCorrection
        , Wash
        , General
        , AbaFlankingSolution
        , MixWith
        , EmptyMix
        , Predip
        , UserCreated
        , CarryOver
        , ImmobilizationInjection
        , Ligand
        , ImmobilizationWash
        , DualA
        , DualB
        , PredipMixSolution
        , AnalyteCalibration
        , AnalyteChannelNormalization
    }
}
