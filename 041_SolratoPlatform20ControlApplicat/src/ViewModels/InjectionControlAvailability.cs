using Solrato.Platform20.Control.Interfaces.Navigation;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    /// <summary>
    /// Provides the implementation of the <see cref="IInjectionControlAvailability"/> interface 
    /// for the RunOverlay.
    /// </summary>
    public class InjectionControlAvailability : IInjectionControlAvailability
    {
        /// <summary>
        /// All state is delegated to this view model; this class holds none of its own.
        /// </summary>
        private readonly RunOverlayViewModel _runOverlayViewModel;

        /// <summary>
        /// Gets or Sets a value indicating whether the Injection Control should be available/shown in navigation control.
        /// </summary>
        /// <value>A value indicating whether the Injection Control should be available/shown in navigation control.</value>
        public bool ShowInjectionControl 
        { 
            get => _runOverlayViewModel.ShowInjectionControl; 
            set => _runOverlayViewModel.ShowInjectionControl = value; 
        }

        /// <summary>
        /// Gets or Sets a value indicating whether the Injection Control should be enabled/usable in navigation control.
        /// </summary>
        /// <value>A value indicating whether the Injection Control should be enabled/usable in navigation control.</value>
        public bool IsShowInjectionControlEnabled 
        { 
            get => _runOverlayViewModel.IsShowInjectionControlEnabled; 
            set => _runOverlayViewModel.IsShowInjectionControlEnabled = value; 
        }

        /// <summary>
        /// Initializes a new instance of the <see cref="InjectionControlAvailability"/> class.
        /// </summary>
        /// <param name="runOverlayViewModel">The run overlay view model.</param>
        public InjectionControlAvailability(RunOverlayViewModel runOverlayViewModel)
        {
            _runOverlayViewModel = runOverlayViewModel;
        }
    }
}
