/*
 * Exposes one named row of a microplate view and the wells in it.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    public interface IMicroplateRowViewModel
    {
        IEnumerable<IMicroplateWellViewModel> Wells { get; }
        string RowName { get; }
    }
}
