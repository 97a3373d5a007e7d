/*
 * Turns one curve's injection model into injection variable records. A step key is built from the
 * curve's run, step purpose, step name and flow cell, and each model kind maps to its own record
 * type. Common and Aba models give one record each, and a dual model gives an A and a B record. In
 * every case the user-defined variables are converted to plain value records.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Factories
{
    public static class VariableFactory
    {
        /// <summary>
        /// As an iterator, this runs nothing until the result is enumerated. A null argument or an
        /// unsupported model kind therefore surfaces then, not at the call, and each enumeration
        /// builds new records.
        /// </summary>
        public static IEnumerable<IVariables> Create(ICurveDataModel curveDataModel, IInjectionModel injectionModel)
        {
            InjectionTypeAndIndexModel originalKey = injectionModel.InjectionTypeAndIndexModel;
            // Every record from one call shares this step key, which ConstantOrVariableFactory
            // groups by.
            var stepKey = new StepKey(
                curveDataModel.CurveOrigin.RunId,
                curveDataModel.StepPurpose,
                curveDataModel.StepName,
                curveDataModel.CurveOrigin.FlowCell);

            // Patterns are matched in order, so a model implementing more than one of these
            // interfaces takes the first matching case.
            switch (injectionModel)
            {
                case IInjectionModelCommon mmi:
                    // Common and Aba records map the injection type with
                    // NamedSubInjectionType.None, keep the original index and pass all
                    // sub-injection concentrations through.
                    yield return new VariablesCommon(
                        new InjectionKey(
                            originalKey.InjectionType.ToVariablesType(NamedSubInjectionType.None),
                            originalKey.Index),
                        stepKey,
                        mmi.Solution,
                        mmi.MolecularWeight,
                        mmi.ContactTime,
                        injectionModel.SubInjectionConcentrations,
                        injectionModel.FlowRate,
                        injectionModel.DissociationTime,
                        injectionModel.MixSolution,
                        injectionModel.MixFraction,
                        injectionModel.Dilution,
                        injectionModel.UserDefinedVariables.ToVariables());
                    break;

                case IInjectionModelAba aba:
                    yield return new VariablesAba(
                        new InjectionKey(
                            originalKey.InjectionType.ToVariablesType(NamedSubInjectionType.None),
                            originalKey.Index),
                        stepKey,
                        aba.Solution,
                        aba.MolecularWeight,
                        aba.ContactTime,
                        aba.AbaPreAnalyteContactTime,
                        aba.AbaFlankingSolution,
                        injectionModel.SubInjectionConcentrations,
                        injectionModel.FlowRate,
                        injectionModel.DissociationTime,
                        injectionModel.MixSolution,
                        injectionModel.MixFraction,
                        injectionModel.Dilution,
                        injectionModel.UserDefinedVariables.ToVariables());
                    break;

                case IInjectionModelDual dual:
                    // The A record uses sub-type A and its own part's solution, concentration,
                    // molecular weight and contact time, but only the first sub-injection
                    // concentration. The shared flow, dissociation, mix and dilution values go to
                    // both records.
                    yield return new VariablesDualA(
                        new InjectionKey(originalKey.InjectionType.ToVariablesType(NamedSubInjectionType.A), originalKey.Index),
                        stepKey,
                        dual.A.Solution,
                        dual.A.Concentration,
                        dual.A.MolecularWeight,
                        dual.A.ContactTime,
                        new[] { injectionModel.SubInjectionConcentrations.ElementAt(0) },
                        injectionModel.FlowRate,
                        injectionModel.DissociationTime,
                        injectionModel.MixSolution,
                        injectionModel.MixFraction,
                        injectionModel.Dilution,
                        injectionModel.UserDefinedVariables.ToVariables());

                    // ElementAt(1) throws ArgumentOutOfRangeException when fewer than two
                    // concentrations exist, and by then the A record has already been yielded.
                    yield return new VariablesDualB(
                        new InjectionKey(originalKey.InjectionType.ToVariablesType(NamedSubInjectionType.B), originalKey.Index),
                        stepKey,
                        dual.B.Solution,
                        dual.B.Concentration,
                        dual.B.MolecularWeight,
                        dual.B.ContactTime,
                        new[] { injectionModel.SubInjectionConcentrations.ElementAt(1) },
                        injectionModel.FlowRate,
                        injectionModel.DissociationTime,
                        injectionModel.MixSolution,
                        injectionModel.MixFraction,
                        injectionModel.Dilution,
                        injectionModel.UserDefinedVariables.ToVariables());
                    break;

                default:
                    // Any other model kind throws ArgumentException once enumeration reaches this
                    // point.
                    throw new ArgumentException(nameof(injectionModel));
            }
        }

        #region Private

        private static IEnumerable<IUserDefined> ToVariables(this IEnumerable<IUserDefinedVariable> variables)
        {
            // ToList converts all user-defined variables at once, so the result does not follow
            // later changes to the source sequence.
            return variables.Select(ToVariables).ToList();
        }

        private static IUserDefined ToVariables(IUserDefinedVariable variables)
        {
            // A text variable carries its TextValue and a null number. A numerical one carries
            // NumericalValue and a null text. The flag passed equals IsTextValue.
            bool numerical = !variables.IsTextValue;

            return new UserDefined(
                variables.Key,
                !numerical,
                numerical ? null : variables.TextValue,
                numerical ? variables.NumericalValue : null);
        }

        #endregion
    }
}
