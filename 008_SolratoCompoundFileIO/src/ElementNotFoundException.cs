/*
 * Adds no members and only lets callers catch this case by its type, apart from other
 * CompoundFileExceptions.
 */
using System.Runtime.InteropServices;

namespace Solrato.CompoundFile.IO
{
    public class ElementNotFoundException : CompoundFileException
    {
        public ElementNotFoundException(string message, COMException rebuildException)
            : base(message, rebuildException)
        {

        }
    }
}
