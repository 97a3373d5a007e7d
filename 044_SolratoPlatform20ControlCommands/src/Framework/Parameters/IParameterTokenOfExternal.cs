namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// A parameter token that also carries the type the user interacts with.
    /// </summary>
    /// <typeparam name="TExternal">Type the user interacts with (using a parameter provider).</typeparam>
    /// <typeparam name="TInternal">Type the client code interacts with.</typeparam>
    public interface IParameterToken<TExternal, TInternal> : IParameterToken<TInternal>
    {
    }
}
