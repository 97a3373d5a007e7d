/*
 * Holds a growable list of revalidators and calls Revalidate on each in list order; those added
 * through Add or AddRange after construction are included in later calls.
 */
using System.Collections.Generic;
using System.Linq;
using JetBrains.Annotations;

namespace Solrato.Platform20.Common.Validation
{
    [PublicAPI]
    public sealed class MultiValidation : IRevalidator
    {
        private readonly List<IRevalidator> _validatables;

        public MultiValidation(params IRevalidator[] validatables)
        {
            // ToList copies the params array; a null array makes it throw.
            _validatables = validatables.ToList();
        }

        public void Revalidate()
        {
            _validatables.ForEach(v => v.Revalidate());
        }

        public void AddRange(IEnumerable<IRevalidator> validatables)
        {
            _validatables.AddRange(validatables);
        }

        public void Add(IRevalidator validatables)
        {
            _validatables.Add(validatables);
        }
    }
}
