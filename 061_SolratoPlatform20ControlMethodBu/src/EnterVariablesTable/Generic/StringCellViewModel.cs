/*
 * String cell that adds an IsCreateNewCycleRow flag on top of BaseCellViewModel.
 */
using System;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.Common.GxP;
using Solrato.Platform20.Control.MethodBuilderModel.VariableTable.Gui;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic
{
    public class StringCellViewModel : BaseCellViewModel
    {
        private readonly IParameter<string> _parameter;
        private bool _showEditIndication;

        public StringCellViewModel(IParameter<string> parameter, ValidationErrorProcessor processor, int maxLength,
            GxpLockFlags gxpState, Func<string, bool> copyValidator, bool showEditIndication) :
            base(parameter, processor, maxLength, gxpState, copyValidator)
        {
            _parameter = parameter;
            _showEditIndication = showEditIndication;
        }

        /// <summary>
        /// Returns 1 only when the key's cycle is negative and edit indication is on. Cycle -1 with
        /// indication gives 1; cycle -1 without indication, or any cycle of 0 or above, gives 0.
        /// </summary>
        public int IsCreateNewCycleRow => _parameter.Key.Cycle >= 0 || !_showEditIndication? 0 : 1;
    }
}
