/*
 * A text cell for decimal numbers. Its paste rule accepts empty text or any text that
 * double.TryParse accepts in the current culture with a decimal point and an exponent; a leading
 * sign is allowed only when negative values are.
 */
using System.Globalization;

using Solrato.Platform20.Control.Common.GxP;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;
using Solrato.Platform20.Control.MethodBuilderModel.VariableTable.Gui;

namespace Solrato.Platform20.Control.MethodBuilderPresentation.ViewModels.EnterVariablesTable.Generic
{
    public sealed class DoubleCellViewModel : BaseCellViewModel
    {
        public bool IsNegativeValueAllowed { get; }
        public bool IsExponentAllowed { get; }

        private readonly IParameter<string> _parameter;
        private readonly bool _showEditIndication;

        /// <summary>
        /// Leading or trailing spaces and thousands separators are rejected. For example, "1e3"
        /// passes, while "-2" passes only when isNegativeValueAllowed is true.
        /// </summary>
        public DoubleCellViewModel(
            IParameter<string> parameter,
            ValidationErrorProcessor processor,
            int maxLength,
            GxpLockFlags gxpState,
            bool showEditIndication,
            bool isNegativeValueAllowed,
            bool isExponentAllowed) : base(
            parameter, processor, maxLength, gxpState,
            d => string.IsNullOrEmpty(d) || double.TryParse(d, NumberStyles.AllowDecimalPoint | NumberStyles.AllowExponent | (isNegativeValueAllowed ? NumberStyles.AllowLeadingSign : NumberStyles.None), CultureInfo.CurrentCulture, out _))
        {
            IsNegativeValueAllowed = isNegativeValueAllowed;
            IsExponentAllowed = isExponentAllowed;
            _parameter = parameter;
            _showEditIndication = showEditIndication;
        }

        /// <summary>
        /// Returns 1 only when the parameter's key has a negative cycle and edit indication is on;
        /// otherwise it returns 0. A key with cycle -1 and showEditIndication true gives 1.
        /// </summary>
        public int IsCreateNewCycleRow => _parameter.Key.Cycle < 0 && _showEditIndication ? 1 : 0;
    }
}
