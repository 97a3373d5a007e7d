using System;

namespace Mimera.GALSATIX.Chart
{
	/// <summary>
	/// Event data for a change in a drawing collection.
	/// </summary>
    public class DrawingCollectionChangedArgsEventArgs : EventArgs
    {
        #region Fileds
		/// <summary>
		/// This will  provide drawing element - series, axes.
		/// </summary>
		private readonly object drawingElement;
     
		/// <summary>
		/// added event indicator
		/// </summary>
        private readonly bool isAdded;
        #endregion

		#region .ctors.
		/// <summary>
		/// Initializes a new instance of the
		/// <see cref="DrawingCollectionChangedArgsEventArgs"/> class.
		/// </summary>
		/// <param name="drawingElement">
		/// The event object(may the series, axes)
		/// </param>
		/// <param name="isAdded">
		/// The added event.
		/// </param>
        public DrawingCollectionChangedArgsEventArgs(object drawingElement, bool isAdded)
        {
            // The element is kept as object; listeners check its type to tell curves from axes.
            this.drawingElement = drawingElement;
            this.isAdded = isAdded;
        }
        #endregion


        #region Prperties
        /// <summary>
        /// Gets DrawingElement.
        /// </summary>
        public object DrawingElement
        {
            get
            {
                return drawingElement;
            }

        }
                     
        /// <summary>
        /// Gets a value indicating whether the object is Added or removed from the collection.
        /// </summary>
        public bool IsAdded
        {
            get
            {
                // False means the element was removed; a Replace event gives one notice for each
                // added and each removed item.
                return isAdded;
            }

        }
        #endregion
    }//end of class DrawingCollectionChangedArgsEventArgs
}//end of namespace Mimera.GALSATIX.Chart
