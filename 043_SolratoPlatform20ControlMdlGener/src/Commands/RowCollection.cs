/*
 * One output row: the tokens AprogBuilder joins with spaces into a line.
 */
using System.Collections.Generic;

namespace Solrato.Platform20.Control.MdlGeneration.Commands
{
    public class RowCollection : List<string>
    {
    }
}
