/*
 * Common injection model with no sub-injections and no user-defined variables, so every value
 * property returns its default.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    internal class InjectionModelEmpty : InjectionModelCommon
    {
        /// <summary>
        /// Without arguments the model uses type Analyte at index 0.
        /// </summary>
        public InjectionModelEmpty() : base(new List<InjectDataDataModel>(), new List<IUserDefinedVariable>(),
            new InjectionTypeAndIndexModel(InjectionDataModelType.Analyte, 0))
        {
        }

        public InjectionModelEmpty(InjectionTypeAndIndexModel typeAndIndex) : base(new List<InjectDataDataModel>(),
            new List<IUserDefinedVariable>(), typeAndIndex)
        {
        }
    }
}
