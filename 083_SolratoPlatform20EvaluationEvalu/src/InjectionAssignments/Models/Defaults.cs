/*
 * Pairs a DefaultsType for variables with one for responses as an immutable value.
 */
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    internal sealed class Defaults
    {
        public DefaultsType Variable { get; }
        public DefaultsType Response { get; }

        /// <summary>
        /// Each read builds a new instance, and the class does not override Equals, so compare
        /// against None with IsNone rather than with == or Equals.
        /// </summary>
        [SuppressMessage("Microsoft.Security",
            "CA2104:DoNotDeclareReadOnlyMutableReferenceTypes",
            Justification = "The type is immutable.")]
        public static Defaults None { get { return new Defaults(DefaultsType.None, DefaultsType.None); } }
        /// <summary>
        /// True only when both the variable and the response defaults are DefaultsType.None.
        /// </summary>
        public bool IsNone
        {
            get
            {
                return Variable == DefaultsType.None &&
                       Response == DefaultsType.None;
            }
        }

        public Defaults(DefaultsType variable, DefaultsType response)
        {
            Variable = variable;
            Response = response;
        }
    }
}
