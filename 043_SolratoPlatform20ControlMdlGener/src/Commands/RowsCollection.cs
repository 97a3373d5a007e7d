/*
 * The ordered rows of an aprog; list order is output line order.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Control.MdlGeneration.Commands
{
    public class RowsCollection : List<RowCollection>
    {
    }
}
