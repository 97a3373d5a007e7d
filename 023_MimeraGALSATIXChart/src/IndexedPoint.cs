/*
 * Immutable value pairing an integer index with a WPF Point; both are fixed by the constructor,
 * and a default instance holds index 0 and point (0,0).
 */
using System.Windows;

namespace Mimera.GALSATIX.Chart
{
    public struct IndexedPoint
    {
        private readonly int index;       
        private readonly Point point;
                
        public IndexedPoint(int index, Point pt)
        {
            this.index = index;
            point = pt;            
        }

        public int Index
        {
            get
            {
                return index;
            }
        }

        public Point Point
        {
            get
            {
                return point;
            }
        }
    }
}
