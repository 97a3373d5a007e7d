using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveLogic;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    /// <summary>
    ///   Representation of a injection of type ABA consisting of 2 sub-injections
    /// </summary>
    internal class InjectionModelAba : InjectionModel, IInjectionModelAba
    {
        /// <summary>
        ///   The sub-injection index used for reporting.
        /// </summary>
        public const int AbaAnalysisInjectionIndex = 1;

        /// <param name="subInjections"> The sub-injections of the injection </param>
        /// <param name="userDefinedVariables"> The user-defined variables of the injection </param>
        /// <param name="injectionTypeAndIndexModel"> The injection index </param>
        /// <exception cref="ArgumentException">
        ///   <para> The injection type must be A-B-A. </para>
        ///   <para> The sub injection types must be A-B-A. </para>
        ///   <para> The A-B-A injection must have two sub-injections. </para>
        /// </exception>
        public InjectionModelAba(IReadOnlyCollection<InjectDataDataModel> subInjections,
                                 ICollection<IUserDefinedVariable> userDefinedVariables,
                                 InjectionTypeAndIndexModel injectionTypeAndIndexModel)
            : base(subInjections, userDefinedVariables, injectionTypeAndIndexModel)
        {
            // This check runs after the base constructor, so the base has already used these
            // arguments before a wrong injection type is rejected.
            if (injectionTypeAndIndexModel.InjectionType != InjectionDataModelType.Aba)
            {
                // ReSharper disable once LocalizableElement
                throw new ArgumentException("The injection type must be A-B-A.", nameof(injectionTypeAndIndexModel));
            }

            // InjectionType here comes from the base class, which derives it from the
            // sub-injections. So this check is separate from the one above: the index model can
            // say A-B-A while the sub-injections do not.
            if (InjectionType != InjectionDataModelType.Aba)
            {
                // ReSharper disable once LocalizableElement
                throw new ArgumentException("The sub injection types must be A-B-A.", nameof(subInjections));
            }

            // The analysed part is taken at index 1 and the flanking part at index 0. Any count
            // other than two is rejected here, so neither lookup can fail. A third part would also
            // be quietly ignored if it were allowed.
            if (subInjections.Count != 2)
            {
                // ReSharper disable once LocalizableElement
                throw new ArgumentException($"The A-B-A injection must have two sub-injections", nameof(subInjections));
            }
        }

        /// <summary>
        ///   Gets all sub-injections of the injection to be used for the analysis.
        /// </summary>
        /// <remarks>
        ///   For A-B-A this is only the second input (B).
        /// </remarks>
        protected override IReadOnlyCollection<InjectDataDataModel> SubInjectionsForAnalysis
            => new List<InjectDataDataModel>
                {
                    AllSubInjections.ElementAt(AbaAnalysisInjectionIndex) // Post analyte
                };

        /// <inheritdoc />
        public string Solution
            => SubInjectionsForAnalysis.Any()
                   ? SubInjectionsForAnalysis.Select(i => i.Solution)
                                             .Distinct()
                                             .Single()
                   : string.Empty;

        /// <inheritdoc />
        public string Position
            => SubInjectionsForAnalysis.Any()
                   ? SubInjectionsForAnalysis.Select(i => i.Position)
                                             .Distinct()
                                             .Single()
                   : string.Empty;

        /// <inheritdoc />
        public string PlateIdentity
            => SubInjectionsForAnalysis.Any()
                   ? SubInjectionsForAnalysis.Select(i => i.PlateIdentity)
                                             .Distinct()
                                             .Single()
                   : string.Empty;

        /// <inheritdoc />
        public ControlDataModelType ControlType
            => SubInjectionsForAnalysis.Any()
                   ? SubInjectionsForAnalysis.Select(i => i.ControlType)
                                             .Distinct()
                                             .Single()
                   : ControlDataModelType.None;

        /// <inheritdoc />
        public float? MolecularWeight
            => SubInjectionsForAnalysis.Any()
                   ? SubInjectionsForAnalysis.Select(i => i.MolecularWeight)
                                             .Distinct()
                                             .Single()
                   : null;

        /// <inheritdoc />
        public short? ContactTime
            => SubInjectionsForAnalysis.Any()
                   ? SubInjectionsForAnalysis.Select(i => i.ContactTime)
                                             .Distinct()
                                             .Single()
                   : null;

        /// <inheritdoc />
        public bool IsConcentrationZeroInject
            => SubInjectionsForAnalysis.Any()
                   ? SubInjectionsForAnalysis.All(i => IsZero(i.Concentration))
                   : false;

        /// <summary>
        /// Index 0 is the flanking A solution. The analysed B part at index 1 never supplies the
        /// flanking values.
        /// </summary>
        private string AbaSolutionA => AllSubInjections.ElementAt(0).Solution;

        /// <summary>
        /// The flanking position is also read from the first sub-injection only, never from the
        /// analysed one.
        /// </summary>
        private string AbaPositionA => AllSubInjections.ElementAt(0).Position;

        /// <summary>
        /// The flanking plate identity is read from the first sub-injection only.
        /// </summary>
        private string AbaPlateIdentityA => AllSubInjections.ElementAt(0).PlateIdentity;

        /// <summary>
        /// The contact time of the first sub-injection is exposed as the pre-analyte contact time.
        /// ContactTime above gives the analysed part's time instead.
        /// </summary>
        private short? AbaContactTimeA => AllSubInjections.ElementAt(0).ContactTime;

        /// <inheritdoc />
        public bool IsPositiveControlInject => ControlType == ControlDataModelType.PositiveControl;

        /// <inheritdoc />
        public bool IsNegativeControlInject => ControlType == ControlDataModelType.NegativeControl;

        /// <inheritdoc />
        public bool IsPositiveOrNegativeControlInject => IsPositiveControlInject || IsNegativeControlInject;

        /// <inheritdoc />
        public bool IsBlankControlInject => ControlType == ControlDataModelType.BlankControl;

        /// <inheritdoc />
        public bool IsSampleInject => ControlType == ControlDataModelType.None;

        /// <inheritdoc />
        public string AbaFlankingSolution => AbaSolutionA;

        /// <inheritdoc />
        public string AbaFlankingPosition => AbaPositionA;

        /// <inheritdoc />
        public string AbaFlankingPlateIdentity => AbaPlateIdentityA;

        /// <inheritdoc />
        public short? AbaPreAnalyteContactTime => AbaContactTimeA;
    }
}
