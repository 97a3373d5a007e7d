/*
 * Pairs a notifier with one PropertyChanged handler registered on it, so that StopListening can
 * later remove the subscription.
 */
using System;
using System.ComponentModel;

namespace Solrato.Platform20.Common.PropertyChangedSupport
{
    public class PropertyChangeHandle
    {
        private readonly PropertyChangedNotifier _model;
        private readonly PropertyChangedEventHandler _handler;

        internal PropertyChangeHandle(PropertyChangedNotifier model, PropertyChangedEventHandler handler)
        {
            _model = model;
            _handler = handler;
        }

        public void StopListening()
        {
            _model.PropertyChanged -= _handler;
        }

        /// <summary>
        /// Delegate equality compares target and method, so two handles built for the same notifier
        /// and handler compare equal.
        /// </summary>
        internal bool EqualContent(PropertyChangedNotifier propertyChangedNotifier, PropertyChangedEventHandler propertyChangedEventHandler)
        {
            return _model.Equals(propertyChangedNotifier) && _handler.Equals(propertyChangedEventHandler);
        }

    }


}
