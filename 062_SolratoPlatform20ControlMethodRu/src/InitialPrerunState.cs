/*
 * Holds an optional buffer position character; the parameterless constructor leaves it null.
 */
namespace Solrato.Platform20.Control.MethodRun
{
    public class InitialPrerunState
    {
        public char? BufferPosition { get; private set; }
        public InitialPrerunState()
        {
        }
        public InitialPrerunState(char? bufferPosition)
        {
            BufferPosition = bufferPosition;
        }
    }
}
