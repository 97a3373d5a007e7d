/*
 * Carries the row and pixel of a bar click as event data; both are set once in the constructor and
 * exposed through read-only properties.
 */
using System;

namespace DipCheck {
    public class BarClickEventArgs : EventArgs
    {
        private int _row;
        private int _pixel;

        public BarClickEventArgs(int row, int pixel)
        {
            _row = row;
            _pixel = pixel;
        }

        public int Row
        {
            get
            {
                return _row;
            }
        }

        public int Pixel
        {
            get
            {
                return _pixel;
            }
        }
    }
}
