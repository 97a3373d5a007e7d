/*
 * Enumerates 21 kinds numbered from 0. The first 19 match the Version2 list value for value, and
 * DualA and DualB follow as 19 and 20.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version5.PositioningEntity
{
    // please append new entries to the end of the enum implementation
    public enum PositioningGroupType
    {
        /// <summary>
        /// Default is 0. New members must go after DualB so that no existing number shifts.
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
    }
}
