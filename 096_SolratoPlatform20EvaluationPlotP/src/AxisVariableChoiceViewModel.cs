/*
 * Immutable entry offered as an axis variable. It ties a curve point source to the label shown for
 * it and to a flag for whether it can be chosen. ToString returns that label, so list controls can
 * display the entry directly.
 */
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurvePointSource;

namespace Solrato.Platform20.Evaluation.PlotPresentation.ViewModels
{
    public class AxisVariableChoiceViewModel : PropertyChangedNotifier
    {
        public ICurvePointSource Column { get; }

        public string Name { get; }
        public bool Enabled { get; }

        /// <summary>
        /// Entries made through this constructor are always enabled.
        /// </summary>
        internal AxisVariableChoiceViewModel(ICurvePointSource column, string name) : this(column, name, true)
        {
        }

        internal AxisVariableChoiceViewModel(ICurvePointSource column, string name, bool enabled)
        {
            Column = column;
            Name = name;
            Enabled = enabled;
        }

        public override string ToString()
        {
            return Name;
        }
    }
}
