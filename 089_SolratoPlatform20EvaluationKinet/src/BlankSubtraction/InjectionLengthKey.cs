/*
 * Wraps a non-empty list of sub-injection windows as a key whose equality depends only on their
 * contact times, compared position by position. The blank subtraction model uses it as the
 * injection-length part of a blank definition key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.KineticsAffinityBusiness.BlankSubtraction
{
    public class InjectionLengthKey
    {
        private IInjectWindow[] SubInjections { get; set; }

        public InjectionLengthKey(IEnumerable<IInjectWindow> subInjections)
        {
            if (subInjections == null)
            {
                throw new ArgumentNullException("subInjections");
            }
            // An array argument is kept as the same instance rather than copied; any other
            // sequence is enumerated once into a new array.
            var injections = subInjections as IInjectWindow[] ?? subInjections.ToArray();
            if (!injections.Any())
            {
                throw new ArgumentException("injections is empty");
            }
            SubInjections = injections;
        }

        public override bool Equals(object obj)
        {
            var key = obj as InjectionLengthKey;

            return Equals(key);
        }

        protected bool Equals(InjectionLengthKey other)
        {
            if (other == null)
                return false;
            // Keys of different lengths never match, and equal lengths are compared pairwise, so
            // contact times [60, 120] and [120, 60] differ at index 0.
            if (SubInjections.Length != other.SubInjections.Length)
                return false;
            for (var i = 0; i < SubInjections.Length; i++)
            {
                var subInjectionContactTime = SubInjections[i].ContactTime;
                var otherSubInjectionContactTime = other.SubInjections[i].ContactTime;
                if (!subInjectionContactTime.Equals(otherSubInjectionContactTime))
                    return false;
            }

            return true;
        }

        public override int GetHashCode()
        {
            // A constant hash stays consistent with Equals, so hashed lookups always fall through
            // to the contact-time comparison.
            return 0;
        }
    }
}
