/*
 * Injection model for a Dual injection made of exactly two sub-injections named A and B. The
 * constructor validates the declared type, the count and the sub-injection type. It then wraps the
 * first and second sub-injections as A and B and keeps a name map for lookup by
 * NamedSubInjectionType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    internal class InjectionModelDual : InjectionModel, IInjectionModelDual
    {
        private readonly ISubInjectionDataDual _subInjectionA;
        private readonly ISubInjectionDataDual _subInjectionB;

        private readonly IReadOnlyDictionary<NamedSubInjectionType, ISubInjectionDataDual> _subInjectionMap;

        public InjectionModelDual(IReadOnlyCollection<InjectDataDataModel> subInjections,
            ICollection<IUserDefinedVariable> userDefinedVariables,
            InjectionTypeAndIndexModel injectionTypeAndIndexModel) : base(subInjections, userDefinedVariables,
            injectionTypeAndIndexModel)
        {
            // Checks the type requested by the caller; the check at 229 instead checks the type
            // that the base derived from the sub-injections.
            if(injectionTypeAndIndexModel.InjectionType!= InjectionDataModelType.Dual)
            {
                throw new ArgumentException("The injection type must be Dual.", nameof(injectionTypeAndIndexModel));
            }

            if(subInjections.Count != 2)
            {
                throw new ArgumentException("The Dual injection must have two sub injections.", nameof(subInjections));
            }

            if(InjectionType != InjectionDataModelType.Dual)
            {
                throw new ArgumentException("The sub injection types must be Dual.", nameof(subInjections));
            }

            // A and B follow the enumeration order of AllSubInjections, so the order of the input
            // collection decides which sub-injection is A.
            _subInjectionA = new SubInjectionDataDual(AllSubInjections.ElementAt(0));
            _subInjectionB = new SubInjectionDataDual(AllSubInjections.ElementAt(1));

            _subInjectionMap = new Dictionary<NamedSubInjectionType, ISubInjectionDataDual>
            {
                {NamedSubInjectionType.A, _subInjectionA}, {NamedSubInjectionType.B, _subInjectionB}
            };
        }

        public ISubInjectionDataDual A => _subInjectionA;
        public ISubInjectionDataDual B => _subInjectionB;

        /// <summary>
        /// Throws KeyNotFoundException for any name other than A or B.
        /// </summary>
        public ISubInjectionDataDual SubInjectionData(NamedSubInjectionType namedSubInjection)
        {
            return _subInjectionMap[namedSubInjection];
        }
    }
}
