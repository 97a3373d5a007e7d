/*
 * Exposes a microplate view's layout, either 96 or 384 wells, and its rows.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Control.Common.Components.Microplate
{
    public interface IMicroplateViewModel
    {
        MicroplateLayout MicroplateLayout { get; }
        IEnumerable<IMicroplateRowViewModel> Rows { get; }
    }
}
