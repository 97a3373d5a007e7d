/*
 * Wraps one predefined evaluation method file for display: it shows the method's name and
 * description and offers a single "Preview" action that passes the method to the open-item
 * callback. Equality and hashing go through the wrapped method, so two view models over the same
 * method compare equal.
 */
using System.Collections.Generic;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Evaluation.EvaluationManagement.PredefinedEvaluationMethod;

namespace Solrato.Platform20.Evaluation.Workflow.ViewModels
{
    public class PredefinedMethodInfoViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// Set once in the constructor. Name, Description, PredefinedMethod(), Equals and
        /// GetHashCode all read it.
        /// </summary>
        private readonly PredefinedEvaluationMethodFile _evaluationMethod;

        public string Name
        {
            get
            {
                return _evaluationMethod.Name;
            }
        }

        public string Description
        {
            get
            {
                return _evaluationMethod.Description;
            }
        }

        public List<EvaluationMethodAction> Actions { get; private set; }

        public PredefinedMethodInfoViewModel(PredefinedEvaluationMethodFile evaluationMethod, IOpenItemCallback openItemCallback)
        {
            _evaluationMethod = evaluationMethod;
            // The lambda captures the constructor arguments themselves. The callback is only
            // invoked when the Preview command executes, not during construction.
            Actions = new List<EvaluationMethodAction> { new EvaluationMethodAction("Preview", new DelegateCommand(() => openItemCallback.PreviewMethod(evaluationMethod))) };
        }

        public PredefinedEvaluationMethodFile PredefinedMethod()
        {
            return _evaluationMethod;
        }

        protected bool Equals(PredefinedMethodInfoViewModel other)
        {
            // The static object.Equals returns true for two nulls, false if only one is null, and
            // otherwise defers to the wrapped method's own Equals.
            return Equals(_evaluationMethod, other._evaluationMethod);
        }

        public override bool Equals(object obj)
        {
            if (ReferenceEquals(null, obj))
            {
                return false;
            }
            if (ReferenceEquals(this, obj))
            {
                return true;
            }
            // Requires the exact same runtime type, so an instance of a derived class never equals
            // a base instance, even over the same method.
            if (obj.GetType() != GetType())
            {
                return false;
            }
            return Equals((PredefinedMethodInfoViewModel)obj);
        }

        public override int GetHashCode()
        {
            // Hashes the same field that Equals compares, keeping the two consistent. A null
            // method hashes to 0.
            return _evaluationMethod != null ? _evaluationMethod.GetHashCode() : 0;
        }
    }
}
