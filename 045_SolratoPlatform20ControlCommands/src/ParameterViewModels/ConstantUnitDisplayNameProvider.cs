using System;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    /// <summary>
    /// Provides a constant unit in its one and only property <see cref="UnitDisplayName"/>.
    /// </summary>
    /// <remarks>
    /// This class is intended to be used with the unit property set in a definition. So the unit is supposed to be
    /// constant in the presentation. Example: <see cref="ComboBoxParameterViewModel{TType}"/>
    /// </remarks>
    public sealed class ConstantUnitDisplayNameProvider : IUnitDisplayNameProvider
    {
        /// <summary>
        /// A null unit throws here. An empty string is accepted and shows no unit.
        /// </summary>
        public ConstantUnitDisplayNameProvider(string unitDisplayName)
        {
            UnitDisplayName = unitDisplayName ?? throw new ArgumentNullException(nameof(unitDisplayName));
        }


        public string UnitDisplayName { get; }
    }
}
