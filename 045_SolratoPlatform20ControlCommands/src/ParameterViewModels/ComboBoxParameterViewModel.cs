/*
 * Binds a typed IParameter to a combo box. Choices are turned into TextOption entries, and a
 * ComboBoxTextsChoiceViewModel reads and writes the parameter through a ParameterValue wrapper.
 * The non-generic base exposes the same choice view model as ViewModelBinding, so a view can bind
 * to it without knowing TType.
 */
using JetBrains.Annotations;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;

using Solrato.Platform20.Common.Patterns.Refreshable;
using Solrato.Platform20.Common.Patterns.Values;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Common.Resources.Components.Selection;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.Control.CommandsBusiness.Framework.Parameters;

namespace Solrato.Platform20.Control.CommandsPresentation.ParameterViewModels
{
    public sealed class ComboBoxParameterViewModel<TType> : ComboBoxParameterViewModel, IRefreshable
    {
        #region Constructors and Destructors

        public ComboBoxParameterViewModel(
           [NotNull] [ValueRequired] IParameter<TType> parameter,
           [NotNull] [ValueRequired] IEnumerable<TType> choices) :
            this(parameter, choices.Select(c => new TextOption<TType>(c, c.ToString()))) { }

        public ComboBoxParameterViewModel(
            [NotNull] [ValueRequired] IParameter<TType> parameter,
            [NotNull] [ValueRequired] IEnumerable<TextOption<TType>> choices)
        {
            // The choice view model and this view model share the parameter key's identifier as
            // their automation id.
            var choicesViewModel = new ComboBoxTextsChoiceViewModel<TType>(
                 choices,
                 new ParameterValue<TType>(parameter))
            {
                AutomationId = parameter.Key.Identifier
            };

            Choices = choicesViewModel;
            // ViewModelBinding and Choices refer to the same instance, one seen through the base
            // type and one through the typed type.
            ViewModelBinding = Choices;
            AutomationId = parameter.Key.Identifier;
            ParameterKey = parameter.Key;
        }

        #endregion

        #region Public Properties
        public ComboBoxTextsChoiceViewModel<TType> Choices { get; }
        public ParameterKey ParameterKey { get; }
        #endregion

        public void Refresh()
        {
            // Refreshing is delegated entirely to the choice view model.
            Choices.Refresh();
        }
    }

    public abstract class ComboBoxParameterViewModel : PropertyChangedNotifier
    {
        public ComboBoxTextsChoiceViewModel ViewModelBinding { get; protected set; }
        public string AutomationId { get; protected set; }
    }
}
