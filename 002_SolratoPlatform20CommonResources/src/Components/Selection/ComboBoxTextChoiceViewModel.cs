using System;
using Solrato.Platform20.Common.PropertyChangedSupport;

namespace Solrato.Platform20.Common.Resources.Components.Selection
{
	/// <summary>
	/// Item presented in a <see cref="ComboBoxTextsChoiceViewModel"/>.
	/// </summary>
	public sealed class ComboBoxTextChoiceViewModel : PropertyChangedNotifier
    {
		/// <summary>
		/// Constructor.
		/// </summary>
		/// <param name="text">Combo box-displayed text - must not be null.</param>
		/// <exception cref="ArgumentNullException"><paramref name="text"/> was null.</exception>
		public ComboBoxTextChoiceViewModel(string text)
        {
            Text = text ?? throw new ArgumentNullException("text");
        }

		/// <summary>
		/// <see cref="ChoiceViewModel.Text"/>
		/// </summary>
		public string Text { get; }
	}
}
