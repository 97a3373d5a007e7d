/*
 * Maintains the classifications assigned to a series as a list inside an entity, converting
 * between business and storage enum values by name. Both setters keep the list sorted and without
 * duplicates, provided it starts that way. Each setter reports whether anything changed and
 * notifies the visibility modifier about assigned values. CreateDefaultEntity supplies an empty
 * list, which already meets the sorted invariant.
 */
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.KineticsAffinity.MachineLearning;
using Solrato.Platform20.Evaluation.KineticsAffinityBusiness.Settings;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.MachineLearning.DataModels
{
    public sealed class SeriesClassificationsModel
    {
        private readonly IVisibleClassificationsModifier _visibleClassificationsModifier;
        private readonly SeriesClassificationsEntity _entity;

        public IEnumerable<ClassificationType> AllAssignedTypes => _entity.Classifications.Select(c => EnumConverter.MapByNameFast<ClassificationType>(c));

        public bool AnyAssigned => _entity.Classifications.Any();

        public bool GetIsAssigned(ClassificationType classification) => _entity.Classifications.Contains(EnumConverter.MapByNameFast<ClassificationTypeDal>(classification));

        public bool SetIsAssigned(ClassificationType classification, bool isAssigned)
        {
            var classificationDal = EnumConverter.MapByNameFast<ClassificationTypeDal>(classification);

            // Returns false without notifying when the value already has the requested state.
            if (_entity.Classifications.Contains(classificationDal) == isAssigned)
            {
                return false;
            }

            if (!isAssigned)
            {
                _entity.Classifications.Remove(classificationDal);
            }
            else
            {
                // BinarySearch needs the list to be sorted. A miss returns the complement of the
                // insertion point, so -3 becomes index 2 and the order is preserved.
                var insertionIndex = _entity.Classifications.BinarySearch(classificationDal);
                if (insertionIndex < 0)
                {
                    insertionIndex = ~insertionIndex;
                }
                _entity.Classifications.Insert(insertionIndex, classificationDal);

                // Only assignments are reported to the modifier; removals leave visibility
                // untouched.
                _visibleClassificationsModifier.ShowClassification(classification);
            }

            return true;
        }

        public bool SetIsAssigned(IReadOnlyCollection<ClassificationType> classifications, IReadOnlyList<bool> isAssignedList)
        {
            var classificationsDal = classifications.Select(c => EnumConverter.MapByNameFast<ClassificationTypeDal>(c)).ToHashSet();

            // Each value of the hash set is paired by its enumeration position with the flag at
            // that position in isAssignedList, and only values flagged true are kept. Duplicate
            // inputs have already collapsed into one entry.
            var toKeep = classificationsDal.Select((c, i) => (c, i)).Where(p => isAssignedList[p.i]).Select(p => p.c).ToList();
            // Assigned values that the request does not mention are carried over unchanged.
            var toRemove = _entity.Classifications.Where(c => !classificationsDal.Contains(c)).ToList();

            var newModel = toKeep.Concat(toRemove).OrderBy(c => c).ToList();

            // An unchanged sorted result leaves the entity alone and returns false.
            if (_entity.Classifications.SequenceEqual(newModel))
            {
                return false;
            }

            _entity.Classifications.Clear();
            _entity.Classifications.AddRange(newModel);

            // The modifier receives the complete new list, not only the values that changed.
            _visibleClassificationsModifier.ShowClassifications(newModel.Select(c => EnumConverter.MapByNameFast<ClassificationType>(c)));

            return true;
        }

        public void Clear()
        {
            _entity.Classifications.Clear();
        }

        public SeriesClassificationsModel(IVisibleClassificationsModifier visibleClassificationsModifier, SeriesClassificationsEntity entity)
        {
            _visibleClassificationsModifier = visibleClassificationsModifier;
            _entity = entity;
        }

        public static SeriesClassificationsEntity CreateDefaultEntity()
        {
            return new SeriesClassificationsEntity
            {
                Classifications = new List<ClassificationTypeDal>(),
            };
        }
    }
}
