/*
 * Marks a string-based parameter model as the integer kind; it adds no behavior of its own.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.ParameterModels
{
    using Framework.Parameters;

    public sealed class IntegerParameterModel : StringBasedParameterModel
    {
        public IntegerParameterModel(IParameter<string> parameter, int maxLength) : base(parameter, maxLength)
        {
        }
    }
}
