/*
 * Outcome of validating a method, which starts as a pass with empty error text until a caller
 * records a failure.
 */
namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public class MethodValidationResult
    {       
        public bool MethodOk { get; set; }             
        public string ErrorText { get; set; }

        public MethodValidationResult()
        {
            MethodOk = true;
            ErrorText = string.Empty;
        }           
    }
}
