/*
 * Converts stored injection rows and their metadata into injection data models. Each injection
 * gets typed user variables, a plate identity and position parsed together, injection and control
 * types mapped by name, and a set of per-field locks. A locked cycle forces every lock and every
 * user variable to read-only. Otherwise a field is locked when its own lock flag is set.
 * Concentration, molecular weight, mix solution and dilution factor are also locked when they are
 * not used or, for mix solution, empty.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;
using System.Linq;
using System.Globalization;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using InjectMetaData = Solrato.Platform20.DAL.Entity.Models.InjectMetaData;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    internal static class InjectDataDataModelFactory
    {
        public static IEnumerable<OriginalInjectDataDataModel> CreateInjectDataDataModels(bool isCycleLocked, IEnumerable<InjectData> injects)
        {
            // Keyed by the entity, so an entity that appears twice in the input overwrites its
            // earlier model instead of adding a second one.
            var subInjections = new Dictionary<InjectData, OriginalInjectDataDataModel>();
            foreach (InjectData entity in injects)
            {
                var userDefinedVariables = entity
                    .InjectMetaDataCollection
                    .Select(i => CreateUserDefinedVariable (isCycleLocked, i))
                    .ToList();

                // The parser receives both raw values and supplies the Position and PlateIdentity
                // passed to the model below.
                var plateIdentityParser = new PlatePositionParser(entity.PlateIdentity, entity.Position);

                subInjections[entity] = new OriginalInjectDataDataModel(
                    entity.InjectType.MapByNameFast<InjectionDataModelType>(),
                    entity.Solution,
                    userDefinedVariables,
                    entity.Index,
                    entity.Concentration,
                    entity.MolecularWeight,
                    entity.StartTime,
                    entity.StopTime,
                    entity.ReadyTime,
                    plateIdentityParser.Position,
                    plateIdentityParser.PlateIdentity,
                    entity.DissociationEndTime,
                    entity.Flow,
                    entity.ControlType.MapByNameFast<ControlDataModelType>(),
                    entity.ContactTime,
                    entity.DissociationTime,
                    entity.MixSolution,
                    entity.MixFraction,
                    (float?)entity.DilutionFactor,
                    new GxPInjectLocks (
                        isCycleLocked || entity.SolutionLocked,
                        isCycleLocked || entity.ConcentrationLocked || !entity.ConcentrationUsed,
                        isCycleLocked || entity.MolecularWeightLocked || !entity.MolecularWeightUsed,
                        isCycleLocked || entity.MixSolutionLocked || string.IsNullOrEmpty (entity.MixSolution),
                        isCycleLocked || entity.DilutionFactorLocked || !entity.DilutionFactorUsed,
                        isCycleLocked || entity.ControlTypeLocked));
            }
            // Returns the dictionary's value collection itself, not a copy.
            return subInjections.Values;
        }

        public static IUserDefinedVariable CreateUserDefinedVariable (bool isCycleLocked, InjectMetaData entity)
        {
            // String values keep their raw text. Number values are parsed with invariant culture,
            // so "1.5" gives 1.5 and blank or white-space text gives null. Non-numeric text makes
            // float.Parse throw, and any other value type throws ArgumentOutOfRangeException.
            var isReadOnly = isCycleLocked || entity.ValueLocked;
            if (entity.ValueType == InjectMetaData.InjectMetadataTypes.String)
            {
                var v = entity.Value;
                return new UserDefinedVariable(entity.Key, v, isReadOnly);
            }
            if (entity.ValueType == InjectMetaData.InjectMetadataTypes.Number)
            {
                float? v = string.IsNullOrWhiteSpace(entity.Value)
                    ? null
                    : float.Parse(entity.Value, NumberFormatInfo.InvariantInfo);
                return new UserDefinedVariable(entity.Key, v, isReadOnly);
            }
            throw new ArgumentOutOfRangeException (nameof (entity), "Unhandled InjectMetadata.ValueType.");
        }
    }
}
