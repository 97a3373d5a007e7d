using Solrato.Platform20.Common.MethodBuilderModel.Models;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.CycleRunList
{
    /// <summary>
    /// Cell viewmodel, for a solution column with an additional related control type value.
    /// </summary>
    internal class CycleRunListSolutionWithControlCellViewModel : CycleRunListCellViewModel
    {
        /// <summary>
        /// Control type container.
        /// </summary>
        public MethodRunInjectionControlType ControlType { get; set; }

        /// <summary>
        /// The control type is kept alongside a plain text value and is not shown in Value.
        /// </summary>
        public CycleRunListSolutionWithControlCellViewModel(string value, MethodRunInjectionControlType controlType)
            : base(value)
        {
            ControlType = controlType;
        }
    }
}
