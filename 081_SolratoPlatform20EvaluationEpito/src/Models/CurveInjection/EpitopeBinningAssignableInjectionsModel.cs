/*
 * Holds the three epitope binning injection slots for an evaluation, built either from a stored
 * entity or from three injection models. Each slot's model is registered with a generic
 * AssignableInjectionsModel, which answers AssignedInjection and ActiveAssignableInjectionTypes.
 * The same model object is also wrapped in an EpitopeBinningAssignableInjection, which carries the
 * immobilized-ligand and none states. CreateDefaultEntity goes the other way, building an entity
 * from the defaults of an injection assignments provider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EpitopeBinning;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.CurveInjection;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.Enums;
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection
{
    public class EpitopeBinningAssignableInjectionsModel : IAssignableInjections
    {
        /// <summary>
        /// Generic slot model behind the IAssignableInjections members; it receives the same three
        /// model objects as the wrappers.
        /// </summary>
        [NotNull]
        private readonly AssignableInjectionsModel _assignableInjectionsModel;

        /// <summary>
        /// Lookup from slot type to wrapper, holding exactly the primary antibody, secondary
        /// antibody and antigen entries set in the constructor.
        /// </summary>
        [NotNull]
        private readonly Dictionary<AssignableInjectionType, EpitopeBinningAssignableInjection> _epitopeBinningAssignableInjections;

        [NotNull]
        public static EpitopeBinningAssignableInjectionsModel Create([NotNull] EpitopeBinningAssignableInjectionsEntity entity)
        {
            // Checked before the entity's parts are read, so a null entity fails with
            // ArgumentNullException instead of a null reference.
            if (entity == null) { throw new ArgumentNullException(nameof(entity)); }

            // Each entity part becomes its own model, and the constructor derives each slot's
            // special state from it, so a Ligand type stored in the secondary antibody part makes
            // Create throw InvalidOperationException.
            var primaryAntibodyInjection = new InjectionTypeAndIndexAndSubInjectionModel(entity.PrimaryAntibodyInjection);
            var secondaryAntibodyInjection = new InjectionTypeAndIndexAndSubInjectionModel(entity.SecondaryAntibodyInjection);
            var antigenInjection = new InjectionTypeAndIndexAndSubInjectionModel(entity.AntigenInjection);

            return new EpitopeBinningAssignableInjectionsModel(
                primaryAntibodyInjection,
                secondaryAntibodyInjection,
                antigenInjection);
        }

        public EpitopeBinningAssignableInjectionsModel(
            [NotNull] InjectionTypeAndIndexAndSubInjectionModel primaryAntibodyInjection,
            [NotNull] InjectionTypeAndIndexAndSubInjectionModel secondaryAntibodyInjection,
            [NotNull] InjectionTypeAndIndexAndSubInjectionModel antigenInjection)
        {
            _assignableInjectionsModel = new AssignableInjectionsModel();
            _assignableInjectionsModel.AddAssignableInjection(AssignableInjectionType.PrimaryAntibodyInjection, primaryAntibodyInjection);
            _assignableInjectionsModel.AddAssignableInjection(AssignableInjectionType.SecondaryAntibodyInjection, secondaryAntibodyInjection);
            _assignableInjectionsModel.AddAssignableInjection(AssignableInjectionType.AntigenInjection, antigenInjection);

            // Wrapper construction can throw InvalidOperationException after the generic model has
            // already been filled, since the state is derived from each model's injection type.
            PrimaryAntibodyInjection = new EpitopeBinningAssignableInjection(AssignableInjectionType.PrimaryAntibodyInjection, primaryAntibodyInjection);
            SecondaryAntibodyInjection = new EpitopeBinningAssignableInjection(AssignableInjectionType.SecondaryAntibodyInjection, secondaryAntibodyInjection);
            AntigenInjection = new EpitopeBinningAssignableInjection(AssignableInjectionType.AntigenInjection, antigenInjection);

            _epitopeBinningAssignableInjections = new Dictionary<AssignableInjectionType, EpitopeBinningAssignableInjection>
            {
                { AssignableInjectionType.PrimaryAntibodyInjection, PrimaryAntibodyInjection },
                { AssignableInjectionType.SecondaryAntibodyInjection, SecondaryAntibodyInjection },
                { AssignableInjectionType.AntigenInjection, AntigenInjection },
            };
        }

        [NotNull]
        public static EpitopeBinningAssignableInjectionsEntity CreateDefaultEntity([NotNull] EpitopeBinningInjectionAssignmentsProvider injectionAssignmentsProvider)
        {
            // Only the separated sub-injection assignments are used; each slot's default type,
            // index and named sub-injection are copied from there.
            var subInjectionAssignments = injectionAssignmentsProvider.InjectionAssignments.SubInjectionsSeparated;
            return new EpitopeBinningAssignableInjectionsEntity
            {
                PrimaryAntibodyInjection = new InjectionTypeAndIndexAndSubInjectionEntity
                {
                    InjectionType = EnumConverter.MapByName<InjectionTypeDal>(subInjectionAssignments.DefaultPrimaryAntibodyInjection.TypeAndIndexAndSubInjection.InjectionType),
                    Index = subInjectionAssignments.DefaultPrimaryAntibodyInjection.TypeAndIndexAndSubInjection.Index,
                    NamedSubInjection = EnumConverter.MapByName<NamedSubInjectionTypeDal>(subInjectionAssignments.DefaultPrimaryAntibodyInjection.TypeAndIndexAndSubInjection.NamedSubInjection),
                },
                SecondaryAntibodyInjection = new InjectionTypeAndIndexAndSubInjectionEntity
                {
                    InjectionType = EnumConverter.MapByName<InjectionTypeDal>(subInjectionAssignments.DefaultSecondaryAntibodyInjection.TypeAndIndexAndSubInjection.InjectionType),
                    Index = subInjectionAssignments.DefaultSecondaryAntibodyInjection.TypeAndIndexAndSubInjection.Index,
                    NamedSubInjection = EnumConverter.MapByName<NamedSubInjectionTypeDal>(subInjectionAssignments.DefaultSecondaryAntibodyInjection.TypeAndIndexAndSubInjection.NamedSubInjection),
                },
                AntigenInjection = new InjectionTypeAndIndexAndSubInjectionEntity
                {
                    InjectionType = EnumConverter.MapByName<InjectionTypeDal>(subInjectionAssignments.DefaultAntigenInjection.TypeAndIndexAndSubInjection.InjectionType),
                    Index = subInjectionAssignments.DefaultAntigenInjection.TypeAndIndexAndSubInjection.Index,
                    NamedSubInjection = EnumConverter.MapByName<NamedSubInjectionTypeDal>(subInjectionAssignments.DefaultAntigenInjection.TypeAndIndexAndSubInjection.NamedSubInjection),
                },
            };
        }

        [NotNull]
        public EpitopeBinningAssignableInjection PrimaryAntibodyInjection { get; }

        [NotNull]
        public EpitopeBinningAssignableInjection SecondaryAntibodyInjection { get; }

        [NotNull]
        public EpitopeBinningAssignableInjection AntigenInjection { get; }

        [NotNull, Pure]
        public InjectionTypeAndIndexAndSubInjectionModel AssignedInjection(AssignableInjectionType assignableInjectionType)
        {
            // Delegates to the generic model, so this returns the plain injection model without
            // the special state; callers that need IsImmobilizedLigand or IsNone use
            // AssignedInjectionEpitopeBinning.
            return _assignableInjectionsModel.AssignedInjection(assignableInjectionType);
        }

        [NotNull, Pure]
        public EpitopeBinningAssignableInjection AssignedInjectionEpitopeBinning(AssignableInjectionType assignableInjectionType)
        {
            // Plain dictionary indexing: any slot type other than the three registered ones, such
            // as VariableInjection, throws KeyNotFoundException.
            return _epitopeBinningAssignableInjections[assignableInjectionType];
        }

        [NotNull]
        public IEnumerable<AssignableInjectionType> ActiveAssignableInjectionTypes
        {
            // Cast converts each item the generic model reports back to AssignableInjectionType;
            // it is deferred, so nothing is converted until the sequence is enumerated.
            get { return _assignableInjectionsModel.ActiveAssignableInjectionTypes.Cast<AssignableInjectionType>(); }
        }
    }
}
