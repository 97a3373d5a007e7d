/*
 * Builds a group of text buttons for choosing one TSelect value and keeps it tied to an IValue.
 * The constructor creates an OptionSelection over the option items, starting from the value's
 * current content and with this object as its listener. It then makes one TextButtonViewModel per
 * option from the selection for its item, flagging the first and last. SetSelectedValue writes the
 * new value and makes every button re-raise its notifications.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.Patterns.Values;
using Solrato.Platform20.Common.Selection;

namespace Solrato.Platform20.Common.Resources.Components.Selection
{
    public sealed class TextButtonsChoiceViewModel<TSelect> : TextButtonsChoiceViewModel, IOptionSelectionListener<TSelect>
    {
        public TextButtonsChoiceViewModel(IEnumerable<TextOption<TSelect>> selection, IValue<TSelect> value)
        {
            // The options are materialised once, so Count is fixed for the first and last flags; a
            // single option is both first and last.
            List<TextOption<TSelect>> selectionList = (selection ?? throw new ArgumentNullException(nameof(selection))).ToList();
            Value = value ?? throw new ArgumentNullException(nameof(value));
            OptionSelection = new OptionSelection<TSelect>(this, selectionList.Select(t => t.Item), value.GetValue());
            OptionViewModels = selectionList.Select((t, i) => new TextButtonViewModel(OptionSelection.GetSelectionFor(t.Item), t.Text, i == 0, i == selectionList.Count - 1)).ToList();
        }
        private IValue<TSelect> Value { get; }
        private OptionSelection<TSelect> OptionSelection { get; }
        private List<TextButtonViewModel> OptionViewModels { get; }
        public override IEnumerable<TextButtonViewModel> AvailableOptions => OptionViewModels;
        public TSelect SelectedValue => Value.GetValue();

        public bool IsEnabled
        {
            // Reads true when at least one button is enabled, while setting applies the value to
            // every button.
            get { return OptionViewModels.Any(s => s.IsEnabled); }
            set
            {
                OptionViewModels.ForEach(s => { s.IsEnabled = value; });
            }
        }

        public void SetSelectedValue(TSelect newSelected)
        {
            Value.SetValue(newSelected);
            OptionViewModels.ForEach(vm => { vm.Refresh(); });
        }
        public void Refresh()
        {
            OptionViewModels.ForEach(vm => { vm.Refresh(); });
        }
    }
}
