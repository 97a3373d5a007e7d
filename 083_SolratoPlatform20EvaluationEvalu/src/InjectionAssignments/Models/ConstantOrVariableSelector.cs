/*
 * Decides whether a set of injection variables changes from one injection to the next. It checks
 * one property at a time and returns true at the first property that the extension methods report
 * as variable. The abstract base checks the properties that every variable set has. Each subclass
 * runs those base checks first, then casts the same collection to its own variable interface and
 * checks its extra properties. The private constructors mean a subclass instance can only be
 * obtained through its Default property.
 */
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Interfaces;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    /// <summary>
    /// Shared base for the selectors. Subclasses extend CheckIfVariable by calling it first and
    /// adding their own checks only when it returns false.
    /// </summary>
    internal abstract class ConstantOrVariableSelector : IConstantOrVariableSelector
    {
        /// <summary>
        /// Each check projects one property from every element and hands the sequence to an
        /// extension method. The first true result returns immediately, so later properties are
        /// never read. The order of the checks affects only how much work is done, not the result.
        /// </summary>
        public virtual bool CheckIfVariable(IReadOnlyCollection<IVariables> injectionVariables)
        {
            // Concentrations use their own test, IsVariableConcentration, and null or empty
            // entries are dropped before it runs.
            if (injectionVariables.Select(i => i.Concentrations).SkipNullOrEmpty().IsVariableConcentration())
            {
                return true;
            }

            if (injectionVariables.Select(i => i.FlowRate).IsVariable())
            {
                return true;
            }

            if (injectionVariables.Select(i => i.DissociationTime).SkipNull().IsVariable())
            {
                return true;
            }

            if (injectionVariables.Select(i => i.MixSolution).SkipNullOrEmpty().IsVariable())
            {
                return true;
            }

            if (injectionVariables.Select(i => i.MixFraction).SkipNull().IsVariable())
            {
                return true;
            }

            if (injectionVariables.Select(i => i.Dilution).SkipNull().IsVariable())
            {
                return true;
            }

            // Each element's UserDefinedVariables is materialized into a list, so
            // IsVariableUserDefined receives one list per injection.
            if (injectionVariables.Select(i => i.UserDefinedVariables.ToList()).IsVariableUserDefined())
            {
                return true;
            }

            return false;
        }
    }

    internal class ConstantOrVariableSelectorAba : ConstantOrVariableSelector
    {
        /// <summary>
        /// This is an expression-bodied property, so every read of Default constructs a new
        /// instance rather than returning a stored one.
        /// </summary>
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "The type is immutable.")]
        public static ConstantOrVariableSelectorAba Default => new ConstantOrVariableSelectorAba();

        /// <summary>
        /// Private, so callers can only obtain an instance through Default.
        /// </summary>
        private ConstantOrVariableSelectorAba()
        {
        }

        /// <summary>
        /// The shared checks run first. The cast to the ABA interface happens only when none of
        /// them reports a variable property.
        /// </summary>
        public override bool CheckIfVariable(IReadOnlyCollection<IVariables> injectionVariables)
        {
            if (base.CheckIfVariable(injectionVariables))
            {
                return true;
            }

            // Cast throws InvalidCastException if any element does not implement IVariablesAba,
            // and ToArray forces that cast for all elements before any check runs. Overload
            // resolution picks the private static overload with the more specific parameter type,
            // so this call is not recursive.
            if (CheckIfVariable(injectionVariables.Cast<IVariablesAba>().ToArray()))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Solution and FlankingSolution drop null or empty entries. The other properties drop only
        /// null entries before the variability test.
        /// </summary>
        private static bool CheckIfVariable(IReadOnlyCollection<IVariablesAba> injectionVariablesAba)
        {
            if (injectionVariablesAba.Select(i => i.Solution).SkipNullOrEmpty().IsVariable())
            {
                return true;
            }

            if (injectionVariablesAba.Select(i => i.MolecularWeight).SkipNull().IsVariable())
            {
                return true;
            }

            if (injectionVariablesAba.Select(i => i.ContactTime).SkipNull().IsVariable())
            {
                return true;
            }

            if (injectionVariablesAba.Select(i => i.PreAnalyteContactTime).SkipNull().IsVariable())
            {
                return true;
            }

            if (injectionVariablesAba.Select(i => i.FlankingSolution).SkipNullOrEmpty().IsVariable())
            {
                return true;
            }

            return false;
        }
    }

    internal class ConstantOrVariableSelectorCommon : ConstantOrVariableSelector
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "The type is immutable.")]
        public static ConstantOrVariableSelectorCommon Default => new ConstantOrVariableSelectorCommon();

        private ConstantOrVariableSelectorCommon()
        {
        }

        /// <summary>
        /// Same pattern as the ABA selector: shared checks first, then the common-specific
        /// properties.
        /// </summary>
        public override bool CheckIfVariable(IReadOnlyCollection<IVariables> injectionVariables)
        {
            if (base.CheckIfVariable(injectionVariables))
            {
                return true;
            }

            // Throws InvalidCastException if an element does not implement IVariablesCommon. The
            // call resolves to the private static overload.
            if (CheckIfVariable(injectionVariables.Cast<IVariablesCommon>().ToArray()))
            {
                return true;
            }

            return false;
        }

        private static bool CheckIfVariable(IReadOnlyCollection<IVariablesCommon> injectionVariablesCommon)
        {
            if (injectionVariablesCommon.Select(i => i.Solution).SkipNullOrEmpty().IsVariable())
            {
                return true;
            }

            if (injectionVariablesCommon.Select(i => i.MolecularWeight).SkipNull().IsVariable())
            {
                return true;
            }

            if (injectionVariablesCommon.Select(i => i.ContactTime).SkipNull().IsVariable())
            {
                return true;
            }

            return false;
        }
    }

    internal class ConstantOrVariableSelectorDualA : ConstantOrVariableSelector
    {
        [SuppressMessage("Microsoft.Security", "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes", Justification = "The type is immutable.")]
        public static ConstantOrVariableSelectorDualA Default => new ConstantOrVariableSelectorDualA();

        private ConstantOrVariableSelectorDualA()
        {
        }

        /// <summary>
        /// Checks only the A-side properties after the shared ones. Nothing on the B side is
        /// examined here.
        /// </summary>
        public override bool CheckIfVariable(IReadOnlyCollection<IVariables> injectionVariables)
        {
            if (base.CheckIfVariable(injectionVariables))
            {
                return true;
            }

            // Every element must implement IVariablesDualA, or Cast throws when ToArray enumerates
            // it.
            if (CheckIfVariable(injectionVariables.Cast<IVariablesDualA>().ToArray()))
            {
                return true;
            }

            return false;
        }

        private static bool CheckIfVariable(IReadOnlyCollection<IVariablesDualA> injectionVariablesDualA)
        {
            if (injectionVariablesDualA.Select(i => i.SolutionA).SkipNullOrEmpty().IsVariable())
            {
                return true;
            }

            if (injectionVariablesDualA.Select(i => i.ConcentrationA).SkipNull().IsVariable())
            {
                return true;
            }

            if (injectionVariablesDualA.Select(i => i.ContactTimeA).SkipNull().IsVariable())
            {
                return true;
            }

            if (injectionVariablesDualA.Select(i => i.MolecularWeightA).SkipNull().IsVariable())
            {
                return true;
            }

            return false;
        }
    }
}
