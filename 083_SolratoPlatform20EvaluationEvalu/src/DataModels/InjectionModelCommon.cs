/*
 * Injection model for single-type injections that exposes per-injection values shared by the
 * sub-injections used for analysis. The constructor rejects Dual and A-B-A sub-injections. Each
 * value property requires all analysis sub-injections to agree and falls back to a default when
 * there are none. The control-type predicates all derive from ControlType.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    internal class InjectionModelCommon : InjectionModel, IInjectionModelCommon
    {
        public InjectionModelCommon(IReadOnlyCollection<InjectDataDataModel> subInjections,
            ICollection<IUserDefinedVariable> userDefinedVariables,
            InjectionTypeAndIndexModel injectionTypeAndIndexModel) : base(subInjections, userDefinedVariables,
            injectionTypeAndIndexModel)
        {
            // The check runs after the base constructor, so the base has already processed the
            // input before this exception can be thrown.
            if(subInjections.Select(s => s.InjectType).Any(t => t == InjectionDataModelType.Dual || t == InjectionDataModelType.Aba))
            {
                throw new ArgumentException("Dual and A-B-A not supported by common injection model.", nameof(subInjections));
            }
        }

        public string Solution
        {
            get
            {
                // Single throws InvalidOperationException when the analysis sub-injections carry
                // two or more different solutions; with none, the result is empty.
                return SubInjectionsForAnalysis.Any()
                           ? SubInjectionsForAnalysis
                              .Select(i => i.Solution)
                              .Distinct()
                              .Single()
                           : string.Empty;
            }
        }

        public ControlDataModelType ControlType
        {
            get
            {
                // With no analysis sub-injections this gives None, which makes IsSampleInject
                // true.
                return SubInjectionsForAnalysis.Any()
                           ? SubInjectionsForAnalysis
                              .Select(i => i.ControlType)
                              .Distinct()
                              .Single()
                           : ControlDataModelType.None;
            }
        }

        public float? MolecularWeight
        {
            get
            {
                // Null values count as a distinct value, so one null and one 150 give two values
                // and Single throws.
                return SubInjectionsForAnalysis.Any()
                           ? SubInjectionsForAnalysis
                              .Select(i => i.MolecularWeight)
                              .Distinct()
                              .Single()
                           : null;
            }
        }

        public short? ContactTime
        {
            get
            {
                // Same rule as above: all contact times must match, or the property throws.
                return SubInjectionsForAnalysis.Any()
                           ? SubInjectionsForAnalysis
                              .Select(i => i.ContactTime)
                              .Distinct()
                              .Single()
                           : null;
            }
        }

        public bool IsConcentrationZeroInject
        {
            get
            {
                // An empty set gives false here, unlike All, which would return true on an empty
                // sequence.
                return SubInjectionsForAnalysis.Any() && SubInjectionsForAnalysis.All(i => IsZero(i.Concentration));
            }
        }

        /// <summary>
        /// These predicates read ControlType, so they throw whenever the control types of the
        /// analysis sub-injections disagree.
        /// </summary>
        public bool IsPositiveControlInject => ControlType == ControlDataModelType.PositiveControl;
        public bool IsNegativeControlInject => ControlType == ControlDataModelType.NegativeControl;
        public bool IsPositiveOrNegativeControlInject => IsPositiveControlInject || IsNegativeControlInject;
        public bool IsBlankControlInject => ControlType == ControlDataModelType.BlankControl;
        public bool IsSampleInject => ControlType == ControlDataModelType.None;
    }
}
