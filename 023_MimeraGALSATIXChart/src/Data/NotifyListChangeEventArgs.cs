namespace Mimera.GALSATIX.Chart.Data
{
    using System;

    /// <summary>
    /// Event data for changes of a <see cref="NotifyListCollection{T}" />.
    /// </summary>
    public class NotifyListChangeEventArgs : EventArgs
    {
        /// <summary>
        /// The change activity
        /// </summary>
        private readonly CollectionChangeActivity changeActivity;

        /// <summary>
        /// Initializes a new instance of the <see cref="NotifyListChangeEventArgs" /> class.
        /// </summary>
        /// <param name="changeActivity">The change activity.</param>
        public NotifyListChangeEventArgs(CollectionChangeActivity changeActivity)
        {
            // Carries only the kind of change; listeners must read the list itself to learn which
            // items changed.
            this.changeActivity = changeActivity;
        }

        /// <summary>
        /// Gets the change activity.
        /// </summary>
        /// <value>The change activity.</value>
        public CollectionChangeActivity ChangeActivity
        {
            get
            {
                return this.changeActivity;
            }
        }
    }
}
