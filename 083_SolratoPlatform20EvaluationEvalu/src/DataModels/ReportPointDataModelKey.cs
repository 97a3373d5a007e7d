using System;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.SensorgramChart.Alignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    /// <summary>
    ///   A class used as a dictionary key for storing report points.
    /// </summary>
    public class ReportPointDataModelKey
    {
        /// <summary>
        ///   Constructs a <see cref="ReportPointDataModelKey" /> instance.
        /// </summary>
        /// <param name="injectionTypeAndIndexAndSubIndexModel"> The injection </param>
        /// <param name="reportPointType"> The report point type </param>
        public ReportPointDataModelKey(InjectionTypeAndIndexAndSubIndexModel injectionTypeAndIndexAndSubIndexModel,
                                       string reportPointType)
            : this(new ReportPointKeyEntity
                   {
                       InjectionTypeAndIndexAndSubIndexEntity = injectionTypeAndIndexAndSubIndexModel?.Entity,
                       ReportPointType = reportPointType,
                       NamedSubInjection = (injectionTypeAndIndexAndSubIndexModel != null
                                                ? injectionTypeAndIndexAndSubIndexModel.ToNamedSubInjection()
                                                                                       .MapByName<NamedSubInjectionTypeDal>()
                                                : default)
                   })
        {
        }

        /// <summary>
        ///   Constructs a <see cref="ReportPointDataModelKey" /> instance.
        /// </summary>
        public ReportPointDataModelKey(ReportPointKeyEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }

            // The named sub-injection rule is checked only when the injection part is present. A
            // key with no injection, such as a multi-cycle point, skips both checks.
            if (entity.InjectionTypeAndIndexAndSubIndexEntity?.InjectionTypeAndIndexEntity != null)
            {
                // Dual injections need A or B named, because their report points are placed
                // relative to one of those two parts.
                if (entity.InjectionTypeAndIndexAndSubIndexEntity.InjectionTypeAndIndexEntity.InjectionType == InjectionTypeDal.Dual
                 && entity.NamedSubInjection == NamedSubInjectionTypeDal.None)
                {
                    throw new ArgumentException(
                        "Named sub injection cannot be None for Dual since report points are always defined relative to A or B.",
                        nameof(entity));
                }

                // Every other injection type must leave the name as None. This keeps one injection
                // from getting two keys that differ only by name.
                if (entity.InjectionTypeAndIndexAndSubIndexEntity.InjectionTypeAndIndexEntity.InjectionType != InjectionTypeDal.Dual
                 && entity.NamedSubInjection != NamedSubInjectionTypeDal.None)
                {
                    throw new ArgumentException(
                        "Named sub injection must be None for injection types other than Dual.",
                        nameof(entity));
                }
            }

            Entity = entity;

            // The model is built only when the entity holds an injection. If it is null,
            // HasInjection is false and ToString returns just the report point type.
            InjectionTypeAndIndexAndSubIndexModel = entity.InjectionTypeAndIndexAndSubIndexEntity == null
                                                        ? null
                                                        : new InjectionTypeAndIndexAndSubIndexModel(entity
                                                                                                       .InjectionTypeAndIndexAndSubIndexEntity);
            NamedSubInjection = entity.NamedSubInjection.MapByNameFast<NamedSubInjectionType>();
        }

        /// <summary>
        ///   Gets the entity.
        /// </summary>
        public ReportPointKeyEntity Entity { get; }

        /// <summary>
        ///   Gets the injection.
        /// </summary>
        public InjectionTypeAndIndexModel InjectionTypeAndIndexModel => InjectionTypeAndIndexAndSubIndexModel?.InjectionTypeAndIndexModel;

        /// <summary>
        ///   Gets the injection.
        /// </summary>
        public InjectionTypeAndIndexAndSubIndexModel InjectionTypeAndIndexAndSubIndexModel { get; }

        /// <summary>
        ///   Gets the report point type.
        /// </summary>
        public string ReportPointType => Entity.ReportPointType;

        /// <summary>
        ///   Gets the name.
        /// </summary>
        public string Name => ToString();

        /// <summary>
        ///   Gets the named sub-injection that this report point belongs to.
        /// </summary>
        /// <remarks>
        ///   The report point will always be defined relative to the named sub-injection A or B.
        /// </remarks>
        public NamedSubInjectionType NamedSubInjection { get; }

        /// <summary>
        ///   Gets a value indicating whether the report point has an injection.
        /// </summary>
        /// <remarks>
        ///   Multi cycle report points does not have any features.
        /// </remarks>
        public bool HasInjection => InjectionTypeAndIndexModel != null;

        /// <summary>
        ///   Returns a human readable version of the instance.
        /// </summary>
        public override string ToString()
        {
            // Without an injection, the name is the bare report point type.
            if (InjectionTypeAndIndexModel == null)
            {
                return ReportPointType;
            }

            // The shown index is one-based. Index 0 with type "Rmax" gives "Rmax_1".
            var injectionPart = InjectionTypeAndIndexModel.Index + 1;

            // The sub-index is added only for multi-part injections that have no A/B name. Index 0
            // with sub-index 1 gives "Rmax_1_2". Dual keys never show it, because they always
            // carry a name.
            if (InjectionTypeAndIndexAndSubIndexModel.HasMultipleSubInjections && NamedSubInjection == NamedSubInjectionType.None)
            {
                var subInjectionPart = InjectionTypeAndIndexAndSubIndexModel.SubInjectionIndex + 1;
                return ReportPointType + "_" + injectionPart + "_" + subInjectionPart;
            }

            return ReportPointType + "_" + injectionPart;
        }

        /// <inheritdoc />
        protected bool Equals(ReportPointDataModelKey other)
            => Equals(InjectionTypeAndIndexAndSubIndexModel, other.InjectionTypeAndIndexAndSubIndexModel)
            && string.Equals(Entity.ReportPointType, other.Entity.ReportPointType, StringComparison.Ordinal);

        /// <inheritdoc />
        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
                return false;
            if (ReferenceEquals(this, obj))
                return true;
            return obj is ReportPointDataModelKey && Equals((ReportPointDataModelKey)obj);
        }

        /// <inheritdoc />
        public override int GetHashCode()
            => (((InjectionTypeAndIndexAndSubIndexModel?.GetHashCode() ?? 0) * 397) ^ (ReportPointType?.GetHashCode() ?? 0));
    }
}
