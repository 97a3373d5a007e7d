/*
 * Identifies injections of a curve by injection type, a zero-based index and an optional named
 * sub-injection, and supplies ordering, equality and display text for these identifiers.
 * InjectionOrderComparer ranks injection types by a fixed list and only compares indexes within
 * the same type. InjectionTypeAndIndexAndSubInjectionModel wraps a persisted entity and writes
 * each property change through to it. VariableAndResponseInjectionsModel builds two such models
 * from one entity and registers them in an AssignableInjectionsModel keyed by enum value.
 * VariableAndResponseInjectionProvider reads those two assignments to look up injection models,
 * ligand names and baseline report points.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Globalization;
using System.Linq;
using System.Text;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.Common;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection
{
    /// <summary>
    /// Orders type-and-index models by the rank of their injection type first and by index only
    /// when the types are equal.
    /// </summary>
    public class InjectionOrderComparer : IComparer<InjectionTypeAndIndexModel>
    {
        private InjectionOrderComparer() { }

        /// <summary>
        /// Each read of Default builds a new instance; the comparer holds no instance state, so any
        /// two instances compare identically.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "The type is immutable.")]
        public static InjectionOrderComparer Default => new InjectionOrderComparer();

        /// <summary>
        /// The position in this list is the sort rank, so Capture (0) sorts first and None (13)
        /// last; a type missing from the list gets IndexOf -1 and sorts ahead of Capture.
        /// </summary>
        private static readonly List<InjectionDataModelType> InjectionTypeSortOrder =
            new List<InjectionDataModelType>()
                {
                    InjectionDataModelType.Capture,
                    InjectionDataModelType.Analyte,
                    InjectionDataModelType.SingleCycleKinetics,
                    InjectionDataModelType.Aba,
                    InjectionDataModelType.Dual,
                    InjectionDataModelType.General,
                    InjectionDataModelType.Enhancement,
                    InjectionDataModelType.Regeneration,
                    InjectionDataModelType.CarryOverControl,
                    InjectionDataModelType.SolventCorrectionClassic,
                    InjectionDataModelType.SolventCorrectionStepwise,
                    InjectionDataModelType.Ligand,
                    InjectionDataModelType.Wash,
                    InjectionDataModelType.None
                };

        /// <summary>
        /// Null models sort before any non-null model, and two nulls are equal.
        /// </summary>
        public int Compare(InjectionTypeAndIndexModel x, InjectionTypeAndIndexModel y)
        {
            bool xNull = x == null;
            bool yNull = y == null;
            if (xNull && yNull) { return 0; }
            if (xNull) { return -1; }
            if (yNull) { return 1; }
            return Compare(x.InjectionType, x.Index, y.InjectionType, y.Index);
        }

        /// <summary>
        /// Example: (Analyte, 5) against (Capture, 0) has differing types, so ranks 1 and 0 decide
        /// and the result is positive even though 5 &gt; 0 plays no part; (Analyte, 2) against
        /// (Analyte, 1) has equal types, so 2.CompareTo(1) returns 1.
        /// </summary>
        public static int Compare(InjectionDataModelType xInjectionType, int xIndex,
            InjectionDataModelType yInjectionType, int yIndex)
        {
            return xInjectionType == yInjectionType
                ? xIndex.CompareTo(yIndex)
                : InjectionTypeSortOrder.IndexOf(xInjectionType).CompareTo(InjectionTypeSortOrder.IndexOf(yInjectionType));
        }
    }

    /// <summary>
    /// Value object that keeps a DAL entity in sync: every private setter stores the value and also
    /// writes the mapped value into Entity, so Entity must exist before any setter runs.
    /// </summary>
    public class InjectionTypeAndIndexAndSubInjectionModel
    {
        /// <summary>
        /// Computed in the constructors from the three values.
        /// </summary>
        private readonly int _hashCode;
        private InjectionDataModelType _injectionType;
        private int _index;
        private NamedSubInjectionType _namedSubInjection;

        public InjectionTypeAndIndexAndSubInjectionEntity Entity { get; }

        public InjectionDataModelType InjectionType
        {
            get { return _injectionType; }
            // Converts the model enum to the DAL enum with MapByNameFast before storing it on the
            // entity.
            private set { _injectionType = value; Entity.InjectionType = _injectionType.MapByNameFast<InjectionTypeDal>(); }
        }

        public int Index
        {
            get { return _index; }
            private set { _index = value; Entity.Index = value; }
        }

        public NamedSubInjectionType NamedSubInjection
        {
            get { return _namedSubInjection; }
            private set { _namedSubInjection = value; Entity.NamedSubInjection = _namedSubInjection.MapByNameFast<NamedSubInjectionTypeDal>(); }
        }

        /// <summary>
        /// Entity is created before the setters run because each setter writes into Entity;
        /// reversing the order would dereference a null entity. The default Analyte values are
        /// overwritten by the three arguments.
        /// </summary>
        public InjectionTypeAndIndexAndSubInjectionModel(InjectionDataModelType injectionType, int index, NamedSubInjectionType namedSubInjection)
        {
            Entity = CreateDefaultEntity();
            InjectionType = injectionType;
            Index = index;
            NamedSubInjection = namedSubInjection;
            _hashCode = CreateHashCode();
        }

        /// <summary>
        /// Shares the given entity rather than copying it and sets the backing fields directly, so
        /// construction does not write back to the entity; later Assign calls do change this same
        /// entity.
        /// </summary>
        public InjectionTypeAndIndexAndSubInjectionModel(InjectionTypeAndIndexAndSubInjectionEntity entity)
        {
            Entity = entity;
            _injectionType = entity.InjectionType.MapByNameFast<InjectionDataModelType>();
            _index = entity.Index;
            _namedSubInjection = entity.NamedSubInjection.MapByNameFast<NamedSubInjectionType>();
            _hashCode = CreateHashCode();
        }

        /// <summary>
        /// Goes through the setters so the wrapped entity receives all three values; a null
        /// argument throws NullReferenceException.
        /// </summary>
        public void Assign(InjectionTypeAndIndexAndSubInjectionModel injectionTypeAndIndexAndSubInjection)
        {
            InjectionType = injectionTypeAndIndexAndSubInjection.InjectionType;
            Index = injectionTypeAndIndexAndSubInjection.Index;
            NamedSubInjection = injectionTypeAndIndexAndSubInjection.NamedSubInjection;
        }

        /// <summary>
        /// Resets this model and its entity to type None, index 0 and no named sub-injection.
        /// </summary>
        public void AssignEmpty()
        {
            Assign(CreateEmptyTypeAndIndexAndSubInjection());
        }

        public static InjectionTypeAndIndexAndSubInjectionModel CreateEmptyTypeAndIndexAndSubInjection()
        {
            // Built through the entity constructor, so the values are mapped from the DAL enums
            // rather than written to a new default entity.
            return new InjectionTypeAndIndexAndSubInjectionModel(new InjectionTypeAndIndexAndSubInjectionEntity()
            {
                InjectionType = InjectionTypeDal.None,
                Index = 0,
                NamedSubInjection = NamedSubInjectionTypeDal.None
            });
        }

        private int CreateHashCode()
        {
            // Unchecked lets the multiplications wrap on overflow instead of throwing in a checked
            // build; the three values are folded in a fixed order.
            unchecked
            {
                var hashCode = -309263033;
                hashCode = hashCode * -1521134295 + InjectionType.GetHashCode();
                hashCode = hashCode * -1521134295 + Index.GetHashCode();
                hashCode = hashCode * -1521134295 + NamedSubInjection.GetHashCode();
                return hashCode;
            }
        }

        /// <summary>
        /// Analyte at index 0 with no sub-injection; used by the value constructor before its
        /// arguments overwrite it, and by VariableAndResponseInjectionsModel.CreateDefaultEntity
        /// for both assignments.
        /// </summary>
        public static InjectionTypeAndIndexAndSubInjectionEntity CreateDefaultEntity()
        {
            return new InjectionTypeAndIndexAndSubInjectionEntity()
            {
                InjectionType = InjectionTypeDal.Analyte,
                Index = 0,
                NamedSubInjection = NamedSubInjectionTypeDal.None
            };
        }

        /// <summary>
        /// Value equality on type, index and named sub-injection; the wrapped Entity is not
        /// compared.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is InjectionTypeAndIndexAndSubInjectionModel other
                && Equals(InjectionType, other.InjectionType)
                && Equals(Index, other.Index)
                && Equals(NamedSubInjection, other.NamedSubInjection);
        }

        public override int GetHashCode() => _hashCode;

        /// <summary>
        /// Shows the zero-based Index as one-based: Analyte with Index 2 and no sub-injection gives
        /// the Analyte display name followed by " 3", and a named sub-injection adds its display
        /// name in parentheses.
        /// </summary>
        public override string ToString()
        {
            var sb = new StringBuilder(EnumDisplayNames.ToDisplayName(InjectionType));
            sb.Append(" ");
            sb.Append((1 + Index).ToString(NumberFormatInfo.CurrentInfo));
            if (NamedSubInjection == NamedSubInjectionType.None) { return sb.ToString(); }
            sb.Append(" (");
            sb.Append(EnumDisplayNames.ToDisplayName(NamedSubInjection));
            sb.Append(")");
            return sb.ToString();
        }

        /// <summary>
        /// Drops the named sub-injection so the result can be used for lookups keyed only by type
        /// and index.
        /// </summary>
        public InjectionTypeAndIndexModel ToTypeAndIndexIgnoreNamedSubInjection()
        {
            return new InjectionTypeAndIndexModel(InjectionType, Index);
        }
    }

    /// <summary>
    /// Pairs an injection type and sub-injection with a flag telling whether dissociation is
    /// available for it.
    /// </summary>
    public class InjectionTypeAndSubInjectionAndDissociationModel
    {
        public InjectionTypeAndSubInjectionModel InjectionTypeAndSubInjection { get; }
        public bool IsDissociationAvailable { get; }

        public InjectionTypeAndSubInjectionAndDissociationModel(InjectionTypeAndSubInjectionModel injectionTypeAndSubInjection, bool isDissociationAvailable)
        {
            InjectionTypeAndSubInjection = injectionTypeAndSubInjection;
            IsDissociationAvailable = isDissociationAvailable;
        }
    }

    /// <summary>
    /// Immutable pair of injection type and named sub-injection; its hash is fixed at construction.
    /// </summary>
    public class InjectionTypeAndSubInjectionModel
    {
        private readonly int _hashCode;

        public InjectionDataModelType InjectionType { get; }

        public NamedSubInjectionType NamedSubInjection { get; }

        public InjectionTypeAndSubInjectionModel(InjectionDataModelType injectionType, NamedSubInjectionType namedSubInjection)
        {
            InjectionType = injectionType;
            NamedSubInjection = namedSubInjection;
            // Seeded with 23 and multiplied by 31 per field: with underlying values 1 and 0 the
            // hash is (23 * 31 + 1) * 31 + 0 = 22134.
            _hashCode = 23;
            _hashCode = _hashCode * 31 + (int)InjectionType;
            _hashCode = _hashCode * 31 + (int)NamedSubInjection;
        }

        /// <summary>
        /// Value equality on both enum values.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is InjectionTypeAndSubInjectionModel other
                && Equals(InjectionType, other.InjectionType)
                && Equals(NamedSubInjection, other.NamedSubInjection);
        }

        public override int GetHashCode() => _hashCode;

        /// <summary>An immutable representation of no injection type and no subinjection.</summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "The type is immutable.")]
        public static readonly InjectionTypeAndSubInjectionModel Empty = new InjectionTypeAndSubInjectionModel(InjectionDataModelType.None, NamedSubInjectionType.None);
    }

    public static class AssignableInjectionTypeExtentsion
    {
        /// <summary>
        /// Only these five AssignableInjectionType values have display text.
        /// </summary>
        private static readonly Dictionary<AssignableInjectionType, string> SelectableInjectionTypeDisplayStringDictionary =
            new Dictionary<AssignableInjectionType, string>
            {
                { AssignableInjectionType.VariableInjection, "Variable" },
                { AssignableInjectionType.ResponseInjection, "Response" },
                { AssignableInjectionType.PrimaryAntibodyInjection, "First antibody" },
                { AssignableInjectionType.SecondaryAntibodyInjection, "Second antibody" },
                { AssignableInjectionType.AntigenInjection, "Antigen" }
            };

        /// <summary>
        /// Returns the text for a known value; any other value throws ArgumentOutOfRangeException
        /// that carries the value as the actual value.
        /// </summary>
        public static string ToDisplayString(this AssignableInjectionType assignableInjectionType)
        {
            if (SelectableInjectionTypeDisplayStringDictionary.ContainsKey(assignableInjectionType))
            {
                return SelectableInjectionTypeDisplayStringDictionary[assignableInjectionType];
            }
            throw new ArgumentOutOfRangeException(nameof(assignableInjectionType), assignableInjectionType, null);
        }
    }

    /// <summary>
    /// Keys are typed as Enum so values of different enum types can be stored; boxed enum keys
    /// compare by enum type and value.
    /// </summary>
    public class AssignableInjectionsModel
    {
        private readonly Dictionary<Enum, InjectionTypeAndIndexAndSubInjectionModel> _assignableInjections;

        public AssignableInjectionsModel()
        {
            _assignableInjections = new Dictionary<Enum, InjectionTypeAndIndexAndSubInjectionModel>();
        }

        /// <summary>
        /// Dictionary.Add throws ArgumentException when the same enum value is added twice.
        /// </summary>
        public void AddAssignableInjection(Enum assignableInjectionType, InjectionTypeAndIndexAndSubInjectionModel injection)
        {
            _assignableInjections.Add(assignableInjectionType, injection);
        }

        /// <summary>
        /// Throws KeyNotFoundException for an enum value that was never added.
        /// </summary>
        public InjectionTypeAndIndexAndSubInjectionModel AssignedInjection(Enum assignableInjectionType)
        {
            return _assignableInjections[assignableInjectionType];
        }

        /// <summary>
        /// Lazily enumerates the registered keys each time it is read.
        /// </summary>
        public IEnumerable<Enum> ActiveAssignableInjectionTypes => _assignableInjections.Select((kv) => kv.Key);
    }

    public class VariableAndResponseInjectionProvider
    {
        public VariableAndResponseInjectionProvider(VariableAndResponseInjectionsModel variableAndResponseInjectionsModel)
        {
            VariableAndResponseInjections = variableAndResponseInjectionsModel;
        }

        public VariableAndResponseInjectionsModel VariableAndResponseInjections { get; }

        /// <summary>
        /// Returns null when no variable-and-response assignments exist; otherwise looks up the
        /// injection by type and index only, ignoring the named sub-injection.
        /// </summary>
        public IInjectionModel VariableInjection(InjectionsModel curveInjectionsModel)
        {
            return VariableAndResponseInjections == null
                ? null
                : curveInjectionsModel.GetInjectionModel(VariableAndResponseInjections.VariableInjection
                .ToTypeAndIndexIgnoreNamedSubInjection());
        }

        /// <summary>
        /// Looks up the response injection by type and index only, ignoring the named
        /// sub-injection.
        /// </summary>
        public IInjectionModel ResponseInjection(InjectionsModel curveInjectionsModel)
        {
            return curveInjectionsModel.GetInjectionModel(VariableAndResponseInjections.ResponseInjection
                .ToTypeAndIndexIgnoreNamedSubInjection());
        }

        public NamedSubInjectionType NamedSubInjectionForSelectedResponseInjection => VariableAndResponseInjections.ResponseInjection
            .NamedSubInjection;

        public NamedSubInjectionType NamedSubInjectionForSelectedVariableInjection => VariableAndResponseInjections.VariableInjection
            .NamedSubInjection;

        /// <summary>
        /// Resolves the ligand name from the response injection's type and index.
        /// </summary>
        public string LigandNameOfSelectedResponseInjection(LigandModel ligandModel)
        {
            return ligandModel.LigandName(VariableAndResponseInjections.ResponseInjection.ToTypeAndIndexIgnoreNamedSubInjection());
        }

        /// <summary>
        /// Returns null when no variable-and-response assignments exist, otherwise the absolute
        /// response preceding the baseline for the response injection's type and index.
        /// </summary>
        public double? AbsoluteResponsePrecedingBaselineReportPointOfSelectedResponseInjection(ReportPoints reportPoints)
        {
            return VariableAndResponseInjections == null ? null : reportPoints.AbsoluteResponsePrecedingBaseline(VariableAndResponseInjections.ResponseInjection.ToTypeAndIndexIgnoreNamedSubInjection());
        }
    }

    /// <summary>
    /// Identifies one sub-injection within an injection by its position, and also carries how many
    /// sub-injections the injection has.
    /// </summary>
    public class InjectionTypeAndIndexAndSubIndexModel
    {
        /// <summary>
        /// Wraps the type-and-index model's entity together with the sub-injection position and
        /// count in a new entity.
        /// </summary>
        public InjectionTypeAndIndexAndSubIndexModel(InjectionTypeAndIndexModel injectionTypeAndIndexModel, int subInjectionIndex, int subInjectionCount)
            : this(new InjectionTypeAndIndexAndSubIndexEntity(injectionTypeAndIndexModel.Entity, subInjectionIndex, subInjectionCount))
        {
        }

        /// <summary>
        /// The type-and-index model is built here once from the entity's inner entity; a null
        /// entity throws ArgumentNullException.
        /// </summary>
        public InjectionTypeAndIndexAndSubIndexModel(InjectionTypeAndIndexAndSubIndexEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }
            Entity = entity;
            InjectionTypeAndIndexModel = new InjectionTypeAndIndexModel(Entity.InjectionTypeAndIndexEntity);
        }

        /// <summary>
        /// A count of -1 is enough for a match key because Equals and GetHashCode ignore the
        /// sub-injection count.
        /// </summary>
        public static InjectionTypeAndIndexAndSubIndexModel CreateAsMatchKey(InjectionTypeAndIndexModel injectionTypeAndIndexModel, int subInjectionIndex)
        {
            return new InjectionTypeAndIndexAndSubIndexModel(injectionTypeAndIndexModel, subInjectionIndex, -1);
        }

        public static InjectionTypeAndIndexAndSubIndexModel CreateAsMatchKey(InjectionDataModelType injectionType, int index, int subInjectionIndex)
        {
            return CreateAsMatchKey(new InjectionTypeAndIndexModel(injectionType, index), subInjectionIndex);
        }

        /// <summary>
        /// Note, that it is not allowed to modify the Entity, since it can be used for reference 
        /// by some logic.
        /// </summary>
        public InjectionTypeAndIndexAndSubIndexEntity Entity { get; set; }

        public InjectionTypeAndIndexModel InjectionTypeAndIndexModel { get; private set; }

        public InjectionDataModelType InjectionType => InjectionTypeAndIndexModel.InjectionType;

        public int InjectionIndex => InjectionTypeAndIndexModel.Index;

        public int SubInjectionIndex => Entity.SubInjectionIndex;
                
        public int SubInjectionCount => Entity.SubInjectionCount;

        /// <summary>
        /// False for match keys, whose count is -1.
        /// </summary>
        public bool HasMultipleSubInjections => SubInjectionCount > 1;

        /// <summary>
        /// Compares the sub-injection position and the type-and-index model; the sub-injection
        /// count is ignored so match keys equal full keys.
        /// </summary>
        protected bool Equals(InjectionTypeAndIndexAndSubIndexModel other)
        {
            return Equals(Entity.SubInjectionIndex, other.Entity.SubInjectionIndex)
                   && Equals(InjectionTypeAndIndexModel, other.InjectionTypeAndIndexModel);
        }

        public override bool Equals(object obj)
        {
            if (obj == null)
            {
                return false;
            }

            if (ReferenceEquals(this, obj))
            {
                return true;
            }

            return obj is InjectionTypeAndIndexAndSubIndexModel other && Equals(other);
        }

        public override int GetHashCode()
        {
            unchecked
            {
                // Combines the type-and-index hash with the sub-injection position, leaving out
                // the count to stay consistent with Equals; unchecked lets the multiplication
                // wrap.
                return (InjectionTypeAndIndexModel.GetHashCode() * 397) ^ SubInjectionIndex;
            }
        }
    }

    /// <summary>
    /// Wraps a type-and-index model for display and binding; a null model throws
    /// ArgumentNullException.
    /// </summary>
    public class InjectionTypeAndIndexViewModel : PropertyChangedNotifier
    {
        public InjectionTypeAndIndexModel TypeAndIndex { get; private set; }

        public InjectionTypeAndIndexViewModel(InjectionTypeAndIndexModel typeAndIndex)
        {
            if (typeAndIndex == null)
            {
                throw new ArgumentNullException(nameof(typeAndIndex));
            }
            TypeAndIndex = typeAndIndex;
        }

        public InjectionTypeAndIndexViewModel(InjectionDataModelType injectionType, int index)
            : this(new InjectionTypeAndIndexModel(injectionType, index))
        {
        }

        public override string ToString()
        {
            // Type None shows "None"; otherwise the index is shown one-based, so Capture with
            // Index 0 shows the Capture display name followed by " 1".
            return TypeAndIndex.InjectionType == InjectionDataModelType.None ? "None" :
                $"{EnumDisplayNames.ToDisplayName(TypeAndIndex.InjectionType)} {(1 + TypeAndIndex.Index).ToString(NumberFormatInfo.CurrentInfo)}";
        }
        /// <summary>
        /// Equality and hash both delegate to the wrapped type-and-index model.
        /// </summary>
        public override bool Equals(object obj)
        {
            return obj is InjectionTypeAndIndexViewModel other && TypeAndIndex.Equals(other.TypeAndIndex);
        }
        public override int GetHashCode()
        {
            return TypeAndIndex.GetHashCode();
        }
    }

    /// <summary>
    /// Holds exactly two assignments, variable and response, stored in an
    /// AssignableInjectionsModel.
    /// </summary>
    public class VariableAndResponseInjectionsModel : IAssignableInjections
    {
        private readonly AssignableInjectionsModel _assignableInjectionsModel;

        public InjectionTypeAndIndexAndSubInjectionModel VariableInjection => _assignableInjectionsModel.AssignedInjection(AssignableInjectionType.VariableInjection);
        public InjectionTypeAndIndexAndSubInjectionModel ResponseInjection => _assignableInjectionsModel.AssignedInjection(AssignableInjectionType.ResponseInjection);
        
        /// <summary>
        /// Wraps both sub-entities without copying them, so later Assign calls on either model
        /// write back into this entity; a null entity throws ArgumentNullException.
        /// </summary>
        public static VariableAndResponseInjectionsModel Create(VariableAndResponseInjectionsEntity entity)
        {
            if (entity == null)
            {
                throw new ArgumentNullException(nameof(entity));
            }
            var variableInjection = new InjectionTypeAndIndexAndSubInjectionModel(entity.VariableInjection);
            var responseInjection = new InjectionTypeAndIndexAndSubInjectionModel(entity.ResponseInjection);
            return new VariableAndResponseInjectionsModel(variableInjection, responseInjection);
        }

        /// <summary>
        /// Only the variable and response keys are registered, so AssignedInjection with any other
        /// AssignableInjectionType throws KeyNotFoundException.
        /// </summary>
        private VariableAndResponseInjectionsModel(InjectionTypeAndIndexAndSubInjectionModel variableInjection,
            InjectionTypeAndIndexAndSubInjectionModel responseInjection)
        {
            _assignableInjectionsModel = new AssignableInjectionsModel();
            _assignableInjectionsModel.AddAssignableInjection(AssignableInjectionType.VariableInjection, variableInjection);
            _assignableInjectionsModel.AddAssignableInjection(AssignableInjectionType.ResponseInjection, responseInjection);
        }

        /// <summary>
        /// Both assignments start as Analyte at index 0 with no sub-injection.
        /// </summary>
        public static VariableAndResponseInjectionsEntity CreateDefaultEntity()
        {
            return new VariableAndResponseInjectionsEntity
            {
                VariableInjection = InjectionTypeAndIndexAndSubInjectionModel.CreateDefaultEntity(),
                ResponseInjection = InjectionTypeAndIndexAndSubInjectionModel.CreateDefaultEntity()
            };
        }

        public InjectionTypeAndIndexAndSubInjectionModel AssignedInjection(AssignableInjectionType assignableInjectionType)
        {
            return _assignableInjectionsModel.AssignedInjection(assignableInjectionType);
        }

        /// <summary>
        /// The cast succeeds because this class adds only AssignableInjectionType keys.
        /// </summary>
        public IEnumerable<AssignableInjectionType> ActiveAssignableInjectionTypes => _assignableInjectionsModel
            .ActiveAssignableInjectionTypes.Cast<AssignableInjectionType>();        
    }
}
