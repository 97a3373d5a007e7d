/*
 * A plain text parameter model that adds nothing to the string-based base and uses its behavior
 * unchanged.
 */
namespace Solrato.Platform20.Control.CommandsBusiness.ParameterModels
{
    using Framework.Parameters;

    public sealed class StringParameterModel : StringBasedParameterModel
    {
        public StringParameterModel(IParameter<string> parameter, int maxLength) : base(parameter, maxLength)
        {
        }
    }
}
