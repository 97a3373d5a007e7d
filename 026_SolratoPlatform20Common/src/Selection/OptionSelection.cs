using System;
using System.Collections.Generic;
using System.Linq;

namespace Solrato.Platform20.Common.Selection
{
    /// <summary>
    /// One choice out of a group of options: selecting an option through its ISelection makes it
    /// the chosen one and tells the listener.
    /// </summary>
    public sealed class OptionSelection<T>
    {
        private readonly IOptionSelectionListener<T> _listener;
        private readonly List<T> _options;

        public OptionSelection(IOptionSelectionListener<T> listener, IEnumerable<T> options, T selected)
        {
            _listener = listener ?? throw new ArgumentNullException(nameof(listener));
            _options = (options ?? throw new ArgumentNullException(nameof(options))).ToList();
            Selected = selected;
        }

        private T Selected { get; set; }

        /// <summary>
        /// The selection of one option; it reads true while that option is the chosen one.
        /// </summary>
        public ISelection GetSelectionFor(T option)
        {
            if (!_options.Contains(option))
            {
                throw new ArgumentException("The option is not one of the options of this selection.", nameof(option));
            }

            return new OptionItemSelection(this, option);
        }

        private void Select(T option)
        {
            Selected = option;
            _listener.SetSelectedValue(option);
        }

        private sealed class OptionItemSelection : ISelection
        {
            private readonly OptionSelection<T> _owner;
            private readonly T _option;

            public OptionItemSelection(OptionSelection<T> owner, T option)
            {
                _owner = owner;
                _option = option;
            }

            /// <summary>
            /// Setting true chooses this option; an option cannot be unchosen except by choosing
            /// another.
            /// </summary>
            public bool IsSelected
            {
                get => EqualityComparer<T>.Default.Equals(_owner.Selected, _option);
                set
                {
                    if (value)
                    {
                        _owner.Select(_option);
                    }
                }
            }
        }
    }

    public static class OptionSelection
    {
        /// <summary>
        /// A selection over every value of the enumeration TEnum.
        /// </summary>
        public static OptionSelection<TEnum> ForAllEnumerable<TEnum>(IOptionSelectionListener<TEnum> listener, TEnum selected) where TEnum : struct, Enum
        {
            return new OptionSelection<TEnum>(listener, Enum.GetValues(typeof(TEnum)).Cast<TEnum>(), selected);
        }
    }
}
