/*
 * Pairs an InjectionKey with a SpecialInjectionAssignmentType that marks it as a normal,
 * immobilized-ligand or empty default. The constructor is private, so instances come only from the
 * three factories. The two special factories use fixed keys with index -1.
 */
using Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments
{
    internal class DefaultInjection
    {
        public InjectionKey InjectionKey { get; }
        /// <summary>
        /// IsNone and IsImmobilizedLigand read this value, not the key, so a Normal instance built
        /// with a None key still reports IsNone false.
        /// </summary>
        public SpecialInjectionAssignmentType InjectionAssignmentType { get; }

        public static DefaultInjection Create(InjectionKey injectionKey) =>
            new DefaultInjection(injectionKey, SpecialInjectionAssignmentType.Normal);

        /// <summary>
        /// Index -1 carries through conversion, giving data model (Ligand, -1, None).
        /// </summary>
        public static DefaultInjection CreateImmobilizedLigand() =>
            new DefaultInjection(new InjectionKey(VariablesType.Ligand, -1), SpecialInjectionAssignmentType.ImmobilizedLigand);

        public static DefaultInjection CreateNone() =>
            new DefaultInjection(new InjectionKey(VariablesType.None, -1), SpecialInjectionAssignmentType.None);

        public bool IsNone => InjectionAssignmentType == SpecialInjectionAssignmentType.None;
        public bool IsImmobilizedLigand => InjectionAssignmentType == SpecialInjectionAssignmentType.ImmobilizedLigand;

        private DefaultInjection(InjectionKey injectionKey, SpecialInjectionAssignmentType injectionAssignmentType)
        {
            InjectionKey = injectionKey;
            InjectionAssignmentType = injectionAssignmentType;
        }
    }
}
