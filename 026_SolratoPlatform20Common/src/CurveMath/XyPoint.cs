using System;

namespace Solrato.Platform20.Common.CurveMath
{
    
    /// <summary>
    /// Holds one sample: a float x, a double y, and an optional index and quality flag, each of
    /// which is null when the shorter constructors are used.
    /// </summary>
    public class XyPoint
    {
        public float X { get; private set; }
        public double Y { get; private set; }

        public int? Index { get; private set; }
        public bool? Quality { get; private set; }


        public XyPoint(float x, double y, int? index, bool? quality)
        {
            X = x;
            Y = y;
            Index = index;
            Quality = quality;
        }

        public XyPoint(float x, double y, int index)
            : this(x, y, index, null) {
        }
        
        public XyPoint(float x, double y)
            : this(x, y, null, null) {
        }
    
    	/// <summary>
    	/// Converts the sample to a WPF System.Windows.Point, widening X from float to double and
    	/// dropping Index and Quality.
    	/// </summary>
    	public System.Windows.Point ToPoint() {
			return new System.Windows.Point((double)X, Y);
		}
    }
    
}
