/*
 * A sealed class with only a private constructor, so outside code cannot instantiate it.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters.Builders
{
    internal sealed class Untyped
    {
        #region Construction

        private Untyped() { }

        #endregion
    }
}
