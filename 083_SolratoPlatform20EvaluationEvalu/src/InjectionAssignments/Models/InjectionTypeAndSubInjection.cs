/*
 * Immutable pair of an injection data model type and a named sub-injection, with value equality
 * over both and a hash cached at construction; Converters produces it when InjectionKey orders
 * keys.
 */
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.InjectionAssignments.Models
{
    public class InjectionTypeAndSubInjection
    {
        private readonly int _hashCode;

        public InjectionDataModelType InjectionType { get; }
        public NamedSubInjectionType NamedSubInjection { get; }

        public InjectionTypeAndSubInjection(
            InjectionDataModelType injectionType,
            NamedSubInjectionType namedSubInjection)
        {
            InjectionType = injectionType;
            NamedSubInjection = namedSubInjection;

            _hashCode = 1681316084;
            _hashCode = (_hashCode * -1521134295) + InjectionType.GetHashCode();
            _hashCode = (_hashCode * -1521134295) + NamedSubInjection.GetHashCode();
        }

        /// <summary>
        /// Returns true only for another instance with the same injection type and the same
        /// sub-injection.
        /// </summary>
        public override bool Equals(object obj)
        {
            return
                obj is InjectionTypeAndSubInjection o &&
                InjectionType == o.InjectionType &&
                NamedSubInjection == o.NamedSubInjection;
        }

        public override int GetHashCode()
        {
            return _hashCode;
        }
    }
}
