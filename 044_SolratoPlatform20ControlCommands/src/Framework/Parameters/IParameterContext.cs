namespace Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters
{
    /// <summary>
    /// A scope that both makes keys for its own level and looks parameters up by them.
    /// </summary>
    public interface IParameterContext : IParameterRepository, IParameterKeyContext
    {
    }
}
