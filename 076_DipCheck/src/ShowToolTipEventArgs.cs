using System;
using System.Drawing;

namespace DipCheck {
    /// <summary>
    /// Tells a DoubleTrackBar's listener which thumb a tool tip is for (None: hide it), whether
    /// the mouse or the keyboard moved it, and where in the bar to show it.
    /// </summary>
    public class ShowToolTipEventArgs : EventArgs
    {
        private Thumbs _atThumb;
        private bool _isFromMouse;
        private Point _location;

        public ShowToolTipEventArgs(Thumbs atThumb, bool isFromMouse, Point location)
        {
            _atThumb = atThumb;
            _isFromMouse = isFromMouse;
            _location = location;
        }

        public Thumbs AtThumb
        {
            get
            {
                return _atThumb;
            }
        }

        public bool IsFromMouse
        {
            get
            {
                return _isFromMouse;
            }
        }

        public Point Location
        {
            get
            {
                return _location;
            }
        }
    }
}
