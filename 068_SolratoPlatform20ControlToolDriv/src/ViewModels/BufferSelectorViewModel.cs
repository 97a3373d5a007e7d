using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.Control.Common.Components.BufferSelector;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.ToolDriver.Models;
using System;
using System.Diagnostics.CodeAnalysis;

namespace Solrato.Platform20.Control.ToolDriverPresentation.ViewModels
{
    /// <summary>
    ///     Implementation of the <see cref="IBufferSelectorViewModel" /> to be used by the classes in
    ///     <see cref="Solrato.Platform20.Control.ToolDriverPresentation.Views" />.
    /// </summary>
    public class BufferSelectorViewModel : PropertyChangedNotifier, IBufferSelectorViewModel
    {
        /// <summary>
        /// Holds the chosen bottle; this view model keeps no copy, so reads and writes go straight
        /// to the model.
        /// </summary>
        private readonly PageBase _model;
        private readonly IUpdateBufferRuntimeEstimatesCallback _callback;
        private readonly IControlSoftware _controlSoftware;

        #region Constructors
        /// <summary>
        ///     Create a new instance of this class.
        /// </summary>
        /// <param name="model">A <see cref="PageBase" /> instance to store data</param>
        /// <param name="controlSoftware">The <see cref="IControlSoftware" /> interface.</param>
        /// <param name="callback">The <see cref="IUpdateBufferRuntimeEstimatesCallback" /> callback</param>
        public BufferSelectorViewModel(PageBase model, IControlSoftware controlSoftware, IUpdateBufferRuntimeEstimatesCallback callback)
        {
            _model = model;
            _controlSoftware = controlSoftware;
            _callback = callback;
        }

        #endregion

        #region Public Properties
        public BufferSelectionConfiguration BufferSelectionConfiguration
        {
            get
            {
                // Maps the installed selector hardware to the layout the view offers. An unlisted
                // option falls through to all four buffers.
                switch (_controlSoftware.Buffer.SelectorOption)
                {
                    case BufferSelectorOption.Abcd:
                        return BufferSelectionConfiguration.ABCD;
                        
                    case BufferSelectorOption.Abc:
                        return BufferSelectionConfiguration.ABC;
                        
                    case BufferSelectorOption.Ab:
                        return BufferSelectionConfiguration.AB;
                    case BufferSelectorOption.A:
                        return BufferSelectionConfiguration.A;
                }
                // Reached for any selector option outside the four cases above.
                return BufferSelectionConfiguration.ABCD;
            }
        }

        public BufferSelection SelectedBuffer
        {

            get { return TranslateFromBufferPosition(_model.BufferPosition); }

            // The estimate callback runs after every set, even when the value is unchanged,
            // because the stored position feeds the buffer runtime estimate.
            set { _model.BufferPosition = TranslateToBufferPosition(value); _callback.UpdateBufferRuntimeEstimates(); }
        }

        /// <summary>
        /// Always true; buffer selection is never blocked on these pages.
        /// </summary>
        public bool IsBufferSelectionAllowed => true;

        #endregion

        #region Methods

        /// <summary>
        /// Only positions 1 to 4 are accepted. Any other value throws, so a model holding None
        /// fails the getter.
        /// </summary>
        private static BufferSelection TranslateFromBufferPosition(BufferPosition modelBufferPosition)
        {
            switch (modelBufferPosition)
            {
                case BufferPosition.A:
                    return BufferSelection.A;
                case BufferPosition.B:
                    return BufferSelection.B;
                case BufferPosition.C:
                    return BufferSelection.C;
                case BufferPosition.D:
                    return BufferSelection.D;
                default:
                    throw new ArgumentOutOfRangeException(nameof(modelBufferPosition), modelBufferPosition, null);
            }
        }

        /// <summary>
        /// The reverse mapping has the same four-value limit; other selections throw before the
        /// model is changed, so no estimate update runs.
        /// </summary>
        private static BufferPosition TranslateToBufferPosition(BufferSelection value)
        {
            switch (value)
            {
                case BufferSelection.A:
                    return BufferPosition.A;
                case BufferSelection.B:
                    return BufferPosition.B;
                case BufferSelection.C:
                    return BufferPosition.C;
                case BufferSelection.D:
                    return BufferPosition.D;
                default:
                    throw new ArgumentOutOfRangeException(nameof(value), value, null);
            }
        }

        #endregion
    }
}
