/*
 * Carries an optional starting buffer position for a pre-run; the parameterless constructor leaves
 * InitialBufferPosition at its default.
 */
namespace Solrato.Platform20.Control.Interfaces
{
    public class MdlPrerunSetup
    {
        public BufferPosition InitialBufferPosition { get; }

        public MdlPrerunSetup()
        {
        }

        public MdlPrerunSetup(BufferPosition initialBufferPosition)
        {
            InitialBufferPosition = initialBufferPosition;
        }
    }
}
