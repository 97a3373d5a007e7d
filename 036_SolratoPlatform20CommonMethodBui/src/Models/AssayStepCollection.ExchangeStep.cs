namespace Solrato.Platform20.Common.MethodBuilderModel.Models
{
    public partial class AssayStepCollection
    {
        /// <summary>
        /// Puts newStep in the place of oldStep (used when an immobilization step switches to one
        /// of its alternatives).
        /// </summary>
        public void ExchangeStep(AssayStep oldStep, AssayStep newStep)
        {
            StepList[StepList.IndexOf(oldStep)] = newStep;
        }
    }
}
