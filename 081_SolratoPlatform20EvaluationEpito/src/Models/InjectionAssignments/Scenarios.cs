/*
 * Maps a Combination of three constant-or-variable flags to default injection assignments for
 * epitope binning. The six known combinations are kept in a static dictionary, and GetDefaults
 * returns Defaults.None for any other combination instead of throwing. The small helper methods
 * only build DefaultsTypeAndIndex values so the table stays compact.
 */
using System.Collections.Generic;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;
using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models;

namespace Solrato.Platform20.Evaluation.EpitopeBinningBusiness.Models.InjectionAssignments
{
    internal static class Scenarios
    {
        private static DefaultsTypeAndIndex Capture()
        {
            // Capture always uses index 0, while AnalyteOrSimilar takes its index from the caller.
            return new DefaultsTypeAndIndex(DefaultsType.Capture, 0);
        }

        private static DefaultsTypeAndIndex AnalyteOrSimilar(int index)
        {
            return new DefaultsTypeAndIndex(DefaultsType.AnalyteOrSimilar, index);
        }

        private static DefaultsTypeAndIndex ImmobilizedLigand()
        {
            return DefaultsTypeAndIndex.ImmobilizedLigand;
        }

        private static DefaultsTypeAndIndex None()
        {
            return DefaultsTypeAndIndex.None;
        }

        /// <summary>
        /// Each entry pairs a Combination with a Defaults made of three DefaultsTypeAndIndex
        /// values, in the order of the constructor arguments. For example, (None, Constant,
        /// Variable) gives ImmobilizedLigand, then AnalyteOrSimilar index 1, then AnalyteOrSimilar
        /// index 0. Lookups depend on how Combination implements equality and hashing.
        /// </summary>
        private static readonly Dictionary<Combination, Defaults> Map = new Dictionary<Combination, Defaults>
        {
            {
                new Combination(ConstantOrVariable.None, ConstantOrVariable.Constant, ConstantOrVariable.Variable),
                new Defaults(
                    ImmobilizedLigand(),
                    AnalyteOrSimilar(1),
                    AnalyteOrSimilar(0))
            },
            {
                new Combination(ConstantOrVariable.Variable, ConstantOrVariable.Constant, ConstantOrVariable.Variable),
                new Defaults(
                    Capture(),
                    AnalyteOrSimilar(1),
                    AnalyteOrSimilar(0))
            },
            {
                new Combination(ConstantOrVariable.None, ConstantOrVariable.Variable, ConstantOrVariable.None),
                new Defaults(
                    ImmobilizedLigand(),
                    AnalyteOrSimilar(0),
                    None())
            },
            {
                new Combination(ConstantOrVariable.Variable, ConstantOrVariable.Variable, ConstantOrVariable.None),
                new Defaults(
                    Capture(),
                    AnalyteOrSimilar(0),
                    None())
            },
            {
                new Combination(ConstantOrVariable.None, ConstantOrVariable.Variable, ConstantOrVariable.Variable),
                new Defaults(
                    AnalyteOrSimilar(0),
                    AnalyteOrSimilar(1),
                    ImmobilizedLigand())
            },
            {
                new Combination(ConstantOrVariable.Constant, ConstantOrVariable.Variable, ConstantOrVariable.Variable),
                new Defaults(
                    AnalyteOrSimilar(0),
                    AnalyteOrSimilar(1),
                    Capture())
            }
        };

        public static Defaults GetDefaults(Combination combination)
        {
            Defaults defaults;
            // For example, (Constant, Constant, Constant) has no entry and returns Defaults.None.
            if (Map.TryGetValue(combination, out defaults) == false)
            {
                return Defaults.None;
            }
            return defaults;
        }
    }
}
