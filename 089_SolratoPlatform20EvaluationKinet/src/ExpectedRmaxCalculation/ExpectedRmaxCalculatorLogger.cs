/*
 * Keeps calculation log entries in two forms at once: persistence entities inside the wrapped log
 * entity, and business models in a private list. The constructor builds the model list from the
 * entity's existing entries. Every later add or clear updates both collections, so they stay
 * matched as long as the entity's list is changed only through this class. Adding skips an entry
 * the list already contains, and queries read only the model list. CreateDefaultEntity supplies an
 * entity with an empty list to start from.
 */
using System;
using System.Collections.Generic;
using System.Linq;

using Solrato.Platform20.Common.Comparer;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.MachineLearning;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.DataStructures;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation.Interfaces;

using JetBrains.Annotations;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.ExpectedRmaxCalculation
{
    internal sealed class ExpectedRmaxCalculatorLogger : IExpectedRmaxCalculatorLogger
    {
        private readonly ExpectedRmaxCalculatorLogEntity _entity;
        /// <summary>
        /// Mirrors _entity.LogEntries as models in the same order; ContainsLogEntry and
        /// GetLogEntryIds read only this list.
        /// </summary>
        private readonly List<ExpectedRmaxCalculatorLogEntryModel> _logEntries;

        public ExpectedRmaxCalculatorLogger([NotNull] ExpectedRmaxCalculatorLogEntity entity)
        {
            _entity = entity;

            // Entries already stored in the entity are converted once here, and repeats among them
            // are kept as they are.
            _logEntries = _entity.LogEntries.Select(ConvertToModel).ToList();
        }

        [NotNull]
        public static ExpectedRmaxCalculatorLogEntity CreateDefaultEntity()
        {
            return new
                ExpectedRmaxCalculatorLogEntity
                {
                    LogEntries = new List<ExpectedRmaxCalculatorLogEntryEntity>()
                };
        }

        public void AddLogEntry(ExpectedRmaxCalculatorLogEntryType logEntryType)
        {
            var model = new ExpectedRmaxCalculatorLogEntryModel(logEntryType);

            // Contains uses the model's own equality, so an entry equal to one already present is
            // not added again to either collection.
            if (!_logEntries.Contains(model))
            {
                Add(model);
            }
        }

        public void AddLogEntry(string id, ExpectedRmaxCalculatorLogEntryType logEntryType)
        {
            var model = new ExpectedRmaxCalculatorLogEntryModel(id, logEntryType);

            if (!_logEntries.Contains(model))
            {
                Add(model);
            }
        }

        public bool ContainsLogEntry(ExpectedRmaxCalculatorLogEntryType logEntryType)
        {
            return _logEntries.Any(e => e.LogEntryType == logEntryType);
        }

        [NotNull, ItemCanBeNull]
        public IReadOnlyList<string> GetLogEntryIds(ExpectedRmaxCalculatorLogEntryType logEntryType)
        {
            // Keeps entries of the requested type, drops null or empty ids, removes repeated ids,
            // and orders the rest with NaturalSortComparer.Default; ToArray returns a snapshot
            // that later adds do not change.
            return _logEntries
                .Where(e => e.LogEntryType == logEntryType && !string.IsNullOrEmpty(e.Id))
                .Select(e => e.Id)
                .Distinct()
                .OrderBy(id => id, NaturalSortComparer.Default)
                .ToArray();
        }

        public void Clear()
        {
            // Both collections are emptied together so that the stored entity and the model list
            // stay matched.
            _entity.LogEntries.Clear();
            _logEntries.Clear();
        }

        private void Add(ExpectedRmaxCalculatorLogEntryModel logEntryModel)
        {
            // The entity and the model list must both be appended here to keep the mirror intact.
            _entity.LogEntries.Add(ConvertToEntity(logEntryModel));
            _logEntries.Add(logEntryModel);
        }

        [Pure]
        private static ExpectedRmaxCalculatorLogEntryModel ConvertToModel(ExpectedRmaxCalculatorLogEntryEntity logEntryEntity)
        {
            // The stored DAL type is converted to the business enum with MapByNameFast, and
            // ConvertToEntity performs the reverse conversion.
            return new ExpectedRmaxCalculatorLogEntryModel(logEntryEntity.Id, logEntryEntity.LogEntryType.MapByNameFast<ExpectedRmaxCalculatorLogEntryType>());
        }

        [Pure]
        private static ExpectedRmaxCalculatorLogEntryEntity ConvertToEntity(ExpectedRmaxCalculatorLogEntryModel logEntryModel)
        {
            return new ExpectedRmaxCalculatorLogEntryEntity
                   {
                       Id = logEntryModel.Id,
                       LogEntryType = logEntryModel.LogEntryType.MapByNameFast<ExpectedRmaxCalculatorLogEntryTypeDal>()
                   };
        }
    }
}
