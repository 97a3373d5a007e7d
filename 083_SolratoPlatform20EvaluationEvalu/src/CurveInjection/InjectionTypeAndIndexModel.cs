/*
 * Wraps an InjectionTypeAndIndexEntity so callers work with the model enum InjectionDataModelType
 * while the entity keeps the DAL enum InjectionTypeDal and the index. The type is held twice. The
 * entity field is the stored value, and _injectionType is a converted copy kept in step by the
 * InjectionType setter. Index reads and writes the entity directly. Equality, hashing and text all
 * work from these values.
 */
using System;
using System.Globalization;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using EntityCommon = Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection
{
    public class InjectionTypeAndIndexModel
    {
        /// <summary>
        /// Converted from the entity only in the constructor; afterwards it changes only through
        /// the InjectionType setter, so assigning Entity directly leaves it as it was.
        /// </summary>
        private InjectionDataModelType _injectionType;

        #region Interface

        public InjectionTypeAndIndexEntity Entity { get; set; }

        public InjectionDataModelType InjectionType
        {
            get => _injectionType;
            set
            {
                _injectionType = value;
                // Writes the converted value into the entity at once, so the entity carries each
                // type set here.
                Entity.InjectionType = EntityCommon.EnumConverter.MapByNameFast<EntityCommon.Enums.InjectionTypeDal>(_injectionType);
            }
        }

        public int Index
        {
            get => Entity.Index;
            set => Entity.Index = value;
        }

        #endregion

        #region Constructors

        public InjectionTypeAndIndexModel(InjectionTypeAndIndexEntity entity)
        {
            Entity = entity ?? throw new ArgumentNullException(nameof(entity));
            _injectionType = EntityCommon.EnumConverter.MapByNameFast<InjectionDataModelType>(Entity.InjectionType);
        }

        /// <summary>
        /// Builds a fresh entity from the arguments and hands it to the entity constructor, which
        /// converts the type back to fill _injectionType.
        /// </summary>
        public InjectionTypeAndIndexModel(InjectionDataModelType injectionType, int index)
            : this(new InjectionTypeAndIndexEntity
            {
                InjectionType = EntityCommon.EnumConverter.MapByNameFast<EntityCommon.Enums.InjectionTypeDal>(injectionType),
                Index = index
            })
        {
        }

        #endregion

        #region Static methods

        /// <summary>
        /// New entities start at the first analyte injection, index 0.
        /// </summary>
        public static InjectionTypeAndIndexEntity CreateDefaultEntity()
        {
            return new InjectionTypeAndIndexEntity {InjectionType = EntityCommon.Enums.InjectionTypeDal.Analyte, Index = 0};
        }

        #endregion

        #region Overrides of Object

        protected bool Equals(InjectionTypeAndIndexModel other)
        {
            // Compares the entity's DAL values rather than _injectionType, as GetHashCode does, so
            // two models over different entity objects with the same type and index are equal.
            return Equals(Entity.InjectionType, other.Entity.InjectionType) && Equals(Entity.Index, other.Entity.Index);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj)) return false;
            if (ReferenceEquals(this, obj)) return true;
            return obj is InjectionTypeAndIndexModel model && Equals(model);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the current type and index into one value, e.g. type value 1 and index 2
                // give (23*31+1)*31+2 = 22136.
                var hashCode = 23;
                hashCode = hashCode * 31 + (int) Entity.InjectionType;
                hashCode = hashCode * 31 + Entity.Index;
                return hashCode;
            }
        }

        public override string ToString()
        {
            // Shows the index one-based, so Index 0 is printed as the display name followed by 1.
            return EnumDisplayNames.ToDisplayName(InjectionType) + " " + (1 + Index).ToString(CultureInfo.CurrentCulture);
        }

        #endregion
    }
}
