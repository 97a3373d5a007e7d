/*
 * Enumerates 24 positioning group kinds. Their integer values are implicit and follow declaration
 * order from 0, so the last one, AnalyteChannelNormalization, is 23.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version11.PositioningEntity
{
    // please append new entries to the end of the enum implementation
    public enum PositioningGroupType
    {
        /// <summary>
        /// Default is 0, so an unassigned field of this type reads as Default. Inserting or
        /// reordering a member would renumber every later value, so new kinds belong after
        /// AnalyteChannelNormalization.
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
