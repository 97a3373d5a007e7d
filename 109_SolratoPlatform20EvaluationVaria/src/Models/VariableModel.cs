/*
 * Base for one editable variable of an injection. Subclasses store the value, while this class
 * tracks the dirty flag, notifies the edit callback, and compares the current value with the
 * original found through Curves for the same injection and sub-injection. All constructors chain
 * to one private constructor that sets every get-only property, so only the value and Dirty change
 * after creation.
 */
using Solrato.Platform20.DAL.Entity.Version.Current.Evaluation.EvalEntity.EvaluationCommon.VariableEdit;
using Solrato.Platform20.Evaluation.EvaluationManagement.CurveInjection;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels.VariableEdit;

namespace Solrato.Platform20.Evaluation.VariableEditor.Models
{
    public abstract class VariableModel
    {
        private readonly IVariableEditedCallback _callback;
        private bool _dirty;

        protected abstract object ActualValueAsObject { get; }

        protected abstract string CurrentValue();

        protected abstract void UpdateValue(string value);

        public abstract InjectionDataEditEntity CreateInjectionDataEdit();

        protected IUserDefinedVariable UserDefinedVariable { get; }

        public VariableEditType VariableType { get; }

        /// <summary>
        /// Every set calls EditPerformed, even when the flag does not change; a null callback is
        /// skipped.
        /// </summary>
        public bool Dirty
        {
            get => _dirty;
            protected set
            {
                _dirty = value;
                _callback?.EditPerformed();
            }
        }

        public bool IsNumeric { get; }

        /// <summary>
        /// Dirty is set before the new value is stored, so EditPerformed runs while Value still
        /// returns the old text.
        /// </summary>
        public string Value
        {
            get => CurrentValue();
            set
            {
                Dirty = true;
                UpdateValue(value);
            }
        }

        public EditCurvesModel Curves { get; }

        public IInjectionModel Inject { get; }

        public int SubInjectIndex { get; }

        public InjectionTypeAndIndexAndSubIndexModel InjectionTypeAndIndexAndSubIndex { get; }

        /// <summary>
        /// Uses static object.Equals, so two nulls count as equal and strings compare by content.
        /// For example, setting Value from "5" to "5" marks Dirty, but IsEdited stays false. An
        /// AddedUserDefined variable always counts as edited.
        /// </summary>
        public bool IsEdited()
        {
            return !Equals(ActualValueAsObject, FindOriginalValue()) || VariableType == VariableEditType.AddedUserDefined;
        }

        public bool IsGxPLocked { get; }

        /// <summary>
        /// isNumeric is true only when a user-defined variable is given and it reports
        /// IsNumericalValue; a null variable gives false.
        /// </summary>
        protected VariableModel(
            EditCurvesModel curves,
            IInjectionModel inject,
            int subInjectIndex,
            bool isGxPLocked,
            VariableEditType variableType,
            IUserDefinedVariable userDefinedVariable,
            IVariableEditedCallback callback) : this(
                userDefinedVariable != null && userDefinedVariable.IsNumericalValue,
                curves,
                inject,
                subInjectIndex,
                isGxPLocked,
                variableType,
                userDefinedVariable,
                callback)
        {
        }

        protected VariableModel(
            bool isNumeric,
            EditCurvesModel curves,
            IInjectionModel inject,
            int subInjectIndex,
            bool isGxPLocked,
            VariableEditType variableType,
            IVariableEditedCallback callback) : this(
                isNumeric,
                curves,
                inject,
                subInjectIndex,
                isGxPLocked,
                variableType,
                null,
                callback)
        {
        }

        /// <summary>
        /// inject must not be null, because it is dereferenced to build
        /// InjectionTypeAndIndexAndSubIndex.
        /// </summary>
        private VariableModel(
            bool isNumeric,
            EditCurvesModel curves,
            IInjectionModel inject,
            int subInjectIndex,
            bool isGxPLocked,
            VariableEditType variableType,
            IUserDefinedVariable userDefinedVariable,
            IVariableEditedCallback callback)
        {
            _callback = callback;
            IsNumeric = isNumeric;
            Curves = curves;
            Inject = inject;
            SubInjectIndex = subInjectIndex;
            IsGxPLocked = isGxPLocked;
            VariableType = variableType;
            // Combines the injection's type and index with this sub index and the count of all
            // sub-injections. This is the key FindOriginalValue passes to Curves.InjectionEdits.
            InjectionTypeAndIndexAndSubIndex =
                new InjectionTypeAndIndexAndSubIndexModel(
                    Inject.InjectionTypeAndIndexModel,
                    SubInjectIndex,
                    inject.SubInjectionCount(SubInjectionFilter.All));
            UserDefinedVariable = userDefinedVariable;
        }

        /// <summary>
        /// Looks up the recorded edits for this injection and sub-injection, then asks them for the
        /// original value matching this variable type and user-defined variable.
        /// </summary>
        protected object FindOriginalValue()
        {
            return
                Curves.InjectionEdits(InjectionTypeAndIndexAndSubIndex)
                      .OriginalValue(VariableType, UserDefinedVariable);
        }
    }
}
