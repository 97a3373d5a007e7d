/*
 * Enumerates 19 positioning group kinds, numbered implicitly from 0 in declaration order and
 * ending with ImmobilizationWash at 18.
 */
using Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.MethodBuilderEntity;

namespace Solrato.Platform20.DAL.Entity.Version.Old.Control.MethodBuilderEntityVersion.Version2.PositioningEntity
{
    // please append new entries to the end of the enum implementation
    public enum PositioningGroupType
    {
        /// <summary>
        /// Default is 0, so a default-initialised value of this type is Default. Appending new
        /// members keeps the existing numbers stable.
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
    }
}
