/*
 * Marks a string-based parameter model as the double kind; it adds no behavior of its own.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.ParameterModels
{
    using Framework.Parameters;

    public sealed class DoubleParameterModel : StringBasedParameterModel
    {
        public DoubleParameterModel(IParameter<string> parameter, int maxLength) : base(parameter, maxLength)
        {
        }
    }
}
