/*
 * Wraps a predefined evaluation method file for display, exposing its name and description and a
 * single Preview action that passes the file to the IOpenItemCallback. Equality and hash code
 * delegate to the wrapped file, so two view models over equal files compare equal and hash alike,
 * as collection lookups need.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod;

namespace Solrato.Platform20.Evaluation.MainPresentation.ViewModels
{
    public class PredefinedMethodInfoViewModel : PropertyChangedNotifier
    {
        private readonly PredefinedEvaluationMethodFile _evaluationMethod;
        public string Name
        {
            get
            {
                return _evaluationMethod.Name;
            }
        }

        public string Description => _evaluationMethod.Description;

        public List<EvaluationMethodAction> Actions { get; private set; }

        public PredefinedMethodInfoViewModel(PredefinedEvaluationMethodFile evaluationMethod, IOpenItemCallback openItemCallback)
        {
            _evaluationMethod = evaluationMethod;
            // The lambda captures the constructor's file and callback, so Preview always previews
            // the file this view model was built with.
            Actions = new List<EvaluationMethodAction>
            {
                new EvaluationMethodAction("Preview", new DelegateCommand(() =>
                        {
                            openItemCallback.PreviewMethod(evaluationMethod);
                        }
                    )
                ),

            };
        }

        public PredefinedEvaluationMethodFile PredefinedMethod()
        {
            return _evaluationMethod;
        }

        protected bool Equals(PredefinedMethodInfoViewModel other)
        {
            return Equals(_evaluationMethod, other._evaluationMethod);
        }

        public override bool Equals(object obj)
        {
            if (obj == null) return false;
            if (ReferenceEquals(this, obj)) return true;
            // Requires an exact runtime type match, so an instance of a derived class never equals
            // one of this class.
            if (obj.GetType() != this.GetType()) return false;
            return Equals((PredefinedMethodInfoViewModel)obj);
        }

        public override int GetHashCode()
        {
            // A null file hashes to 0, matching Equals, where two null files compare equal.
            return (_evaluationMethod != null ? _evaluationMethod.GetHashCode() : 0);
        }
    }
}
