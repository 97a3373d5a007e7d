/*
 * Halves a size and keeps the smaller half as the largest radius that fits inside; e.g. 400x300
 * gives MaxRadius 150.
 */
using System;
using System.Windows;

namespace Solrato.Platform20.Evaluation.BinChart.Component.Helpers
{
    class SectorSize
    {
        public double HalfWidth { get; }
        public double HalfHeight { get; }

        public double MaxRadius { get; }
        
        public SectorSize(Size size) : this(size.Width, size.Height) { }

        public SectorSize(double width, double height)
        {   
            HalfWidth = width / 2;
            HalfHeight = height / 2;
            MaxRadius = Math.Min(HalfWidth, HalfHeight);
        }
    }
}
