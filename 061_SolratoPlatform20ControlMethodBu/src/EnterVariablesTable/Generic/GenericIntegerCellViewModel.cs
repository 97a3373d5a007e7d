/*
 * A text cell for whole numbers. Its paste rule accepts empty text or text that int.TryParse reads
 * with NumberStyles.Integer in the current culture, so surrounding spaces and a sign are allowed
 * but decimals are not. "2147483648" is rejected because it does not fit in an int.
 */
using System.Globalization;

using Solrato.Platform20.Control.Common.GxP;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MethodBuilderModel.VariableTable.Gui;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic
{
    public sealed class GenericIntegerCellViewModel : BaseCellViewModel
    {
        private IParameter<string> _parameter;
        private bool _showEditIndication;

        public GenericIntegerCellViewModel(
            IParameter<string> parameter,
            ValidationErrorProcessor processor,
            int maxLength,
            GxpLockFlags gxpState,
            bool showEditIndication) : base(
            parameter, processor, maxLength, gxpState,
            str => string.IsNullOrEmpty(str) || int.TryParse(str, NumberStyles.Integer, CultureInfo.CurrentCulture, out _))
        {
            _parameter = parameter;
            _showEditIndication = showEditIndication;
        }

        /// <summary>
        /// Returns 1 only when the parameter key's cycle is negative and edit indication is on;
        /// otherwise it returns 0.
        /// </summary>
        public int IsCreateNewCycleRow => _parameter.Key.Cycle < 0 && _showEditIndication ? 1 : 0;
    }
}
