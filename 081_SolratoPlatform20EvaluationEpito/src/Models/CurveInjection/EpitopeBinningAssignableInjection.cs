/*
 * Tracks what one epitope binning injection slot (primary antibody, secondary antibody or antigen)
 * is assigned to. It keeps a mutable injection type/index/sub-injection model plus a special state
 * that is Normal, ImmobilizedLigand or None. The public constructor derives the special state from
 * the model's injection type. The assignment methods and Clear then change the model and the state
 * together so the two stay consistent. Immobilized ligand is accepted only on the primary antibody
 * and antigen slots, and AssignNone only on the antigen slot; other slots get an
 * InvalidOperationException.
 */
using System;
using JetBrains.Annotations;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection
{
    public class EpitopeBinningAssignableInjection
    {
        /// <summary>
        /// Special state kept next to TypeAndIndexAndSubInjection and read through
        /// IsImmobilizedLigand and IsNone; it is rewritten by each successful assignment and by
        /// Clear.
        /// </summary>
        [NotNull]
        private SpecialInjectionAssignmentType _specialInjectionAssignmentType;

        /// <summary>
        /// Derives the special state from the model's current injection type, so a Ligand type on
        /// the secondary antibody slot throws here instead of producing an object in an invalid
        /// state.
        /// </summary>
        public EpitopeBinningAssignableInjection([NotNull] AssignableInjectionType assignableInjectionType, [NotNull] InjectionTypeAndIndexAndSubInjectionModel typeAndIndexAndSubInjection)
            : this(
                assignableInjectionType,
                typeAndIndexAndSubInjection,
                InjectionTypeToSpecialInjectionAssignmentType(
                    typeAndIndexAndSubInjection.InjectionType,
                    assignableInjectionType))
        { }

        private EpitopeBinningAssignableInjection([NotNull] AssignableInjectionType assignableInjectionType, [NotNull] InjectionTypeAndIndexAndSubInjectionModel typeAndIndexAndSubInjection, SpecialInjectionAssignmentType specialInjectionAssignmentType)
        {
            AssignableInjectionType = assignableInjectionType;
            TypeAndIndexAndSubInjection = typeAndIndexAndSubInjection;
            _specialInjectionAssignmentType = specialInjectionAssignmentType;
        }

        /// <summary>
        /// A None data type gives None for any slot, unlike AssignNone. Ligand gives
        /// ImmobilizedLigand for the primary antibody or antigen slot, and every other type gives
        /// Normal; for example (Ligand, SecondaryAntibodyInjection) throws
        /// InvalidOperationException.
        /// </summary>
        private static SpecialInjectionAssignmentType InjectionTypeToSpecialInjectionAssignmentType(InjectionDataModelType injectionDataModelType, AssignableInjectionType assignableInjectionType)
        {
            if (injectionDataModelType == InjectionDataModelType.None) { return SpecialInjectionAssignmentType.None; }
            if (injectionDataModelType == InjectionDataModelType.Ligand)
            {
                switch (assignableInjectionType)
                {
                    case AssignableInjectionType.PrimaryAntibodyInjection:
                    case AssignableInjectionType.AntigenInjection:
                        return SpecialInjectionAssignmentType.ImmobilizedLigand;
                    default: throw new InvalidOperationException("The assignable injection 'Immobilized Ligand' is only allowed for the First antibody and the Antigen injection assignments.");
                }
            }
            return SpecialInjectionAssignmentType.Normal;
        }

        [NotNull]
        public AssignableInjectionType AssignableInjectionType { get; }

        [NotNull]
        public InjectionTypeAndIndexAndSubInjectionModel TypeAndIndexAndSubInjection { get; }

        public bool IsImmobilizedLigand => _specialInjectionAssignmentType == SpecialInjectionAssignmentType.ImmobilizedLigand;

        public bool IsNone => _specialInjectionAssignmentType == SpecialInjectionAssignmentType.None;

        public void Assign([NotNull] InjectionTypeAndIndexAndSubInjectionModel injectionTypeAndIndex)
        {
            // Copying a concrete injection always returns the slot to Normal, dropping any earlier
            // ImmobilizedLigand or None state.
            TypeAndIndexAndSubInjection.Assign(injectionTypeAndIndex);
            _specialInjectionAssignmentType = SpecialInjectionAssignmentType.Normal;
        }

        /// <summary>
        /// Copies both the model values and the special state of another wrapper, so a state
        /// derived by that wrapper's constructor carries over unchanged.
        /// </summary>
        public void Assign([NotNull] EpitopeBinningAssignableInjection epitopeBinningAssignableInjection)
        {
            TypeAndIndexAndSubInjection.Assign(epitopeBinningAssignableInjection.TypeAndIndexAndSubInjection);
            _specialInjectionAssignmentType = epitopeBinningAssignableInjection._specialInjectionAssignmentType;
        }

        public void AssignImmobilizedLigand()
        {
            if (AssignableInjectionType == AssignableInjectionType.PrimaryAntibodyInjection
                || AssignableInjectionType == AssignableInjectionType.AntigenInjection)
            {
                // The model is emptied so no injection stays selected; the state flag alone marks
                // the immobilized-ligand assignment.
                TypeAndIndexAndSubInjection.AssignEmpty();
                _specialInjectionAssignmentType = SpecialInjectionAssignmentType.ImmobilizedLigand;
            }
            else
            {
                throw new InvalidOperationException("Immobilized ligand cannot be assigned to assignable injection " + AssignableInjectionType);
            }
        }

        public void AssignNone()
        {
            if (AssignableInjectionType == AssignableInjectionType.AntigenInjection)
            {
                TypeAndIndexAndSubInjection.AssignEmpty();
                _specialInjectionAssignmentType = SpecialInjectionAssignmentType.None;
            }
            else
            {
                throw new InvalidOperationException("Immobilized ligand cannot be assigned to assignable injection " + AssignableInjectionType);
            }
        }

        /// <summary>
        /// Resets to an empty model in the Normal state, which differs from None: IsNone is false
        /// after Clear.
        /// </summary>
        public void Clear()
        {
            TypeAndIndexAndSubInjection.AssignEmpty();
            _specialInjectionAssignmentType = SpecialInjectionAssignmentType.Normal;
        }
    }
}
