/*
 * Wraps an InjectionTypeAndIndexAndSubInjectionModel for display and selection lists, delegating
 * text, equality and hashing to the wrapped model. Because equality goes by model value,
 * InjectionsViewModel can match a new wrapper against the evaluation's stored injection and
 * compare whole lists with SequenceEqual.
 */
using System;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection.ViewModels
{
    public class InjectionTypeAndIndexAndSubInjectionViewModel : PropertyChangedNotifier
    {

        #region Interface

        public InjectionTypeAndIndexAndSubInjectionModel TypeAndIndexAndSubInjection { get; }

        #endregion

        #region Constructors

        public InjectionTypeAndIndexAndSubInjectionViewModel(InjectionTypeAndIndexAndSubInjectionModel typeAndIndexAndSubInjection)
        {
            TypeAndIndexAndSubInjection = typeAndIndexAndSubInjection ?? throw new ArgumentNullException(nameof(typeAndIndexAndSubInjection));
        }

        /// <summary>
        /// Creates its own model from the three values, so this wrapper's model is not shared with
        /// any caller.
        /// </summary>
        public InjectionTypeAndIndexAndSubInjectionViewModel(InjectionDataModelType injectionType, int index, NamedSubInjectionType namedSubInjection)
            : this(new InjectionTypeAndIndexAndSubInjectionModel(injectionType, index, namedSubInjection))
        {
        }

        #endregion

        #region Overrides of Object

        public override string ToString()
        {
            return TypeAndIndexAndSubInjection.ToString();
        }

        public override bool Equals(object obj)
        {
            var model = obj as InjectionTypeAndIndexAndSubInjectionViewModel;
            // Any object that is not this view model type, including null, gives false; otherwise
            // the wrapped models decide.
            return model != null && Equals(TypeAndIndexAndSubInjection, model.TypeAndIndexAndSubInjection);
        }

        public override int GetHashCode()
        {
            return TypeAndIndexAndSubInjection.GetHashCode();
        }

        #endregion
    }
}
