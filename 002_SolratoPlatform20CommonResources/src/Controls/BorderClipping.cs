/*
 * Clips the Border's child to a rectangle whose rounded corners follow CornerRadius, so content
 * stays inside curved corners. Every render rebuilds the clip from CornerRadius,
 * BorderThickness.Left and the child's RenderSize before drawing the border. Replacing the child
 * puts back the outgoing child's earlier local Clip and records the incoming child's.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;

namespace Solrato.Platform20.Common.Resources.Controls
{
    public class BorderClipping : Border
    {
        /// <summary>
        /// Reused on every render: its corner flags and radii carry over between calls, and its
        /// defining geometry becomes the child's Clip.
        /// </summary>
        private readonly ShapePartiallyRoundedRectangle _clipRect = new ShapePartiallyRoundedRectangle();
        /// <summary>
        /// Local Clip the current child had before being attached, as returned by ReadLocalValue.
        /// </summary>
        private object _oldClip;
        protected override void OnRender(DrawingContext dc)
        {
            // Runs before drawing so the clip follows the latest CornerRadius and child size.
            OnApplyChildClip();
            base.OnRender(dc);
        }

        public override UIElement Child
        {
            get { return base.Child; }
            set
            {
                if (Equals(Child, value))
                {
                    return;
                }

                if (Child != null)
                {
                    Child.SetValue(ClipProperty, _oldClip);
                }

                // Recorded before the base setter so the value can be put back when this child is
                // later replaced.
                _oldClip = value == null ? null : value.ReadLocalValue(ClipProperty);
                base.Child = value;
            }
        }
        protected virtual void OnApplyChildClip()
        {
            var child = Child;
            if (child == null)
            {
                return;
            }

            double radius;
            if (CornerRadius.TopLeft > 0.0)
            {
                // The radius is the corner radius less half the left border thickness, never below
                // 0. For example, TopLeft 6 with thickness 2 gives 5.
                _clipRect.RadiusY = _clipRect.RadiusX = radius = Math.Max(0.0, CornerRadius.TopLeft - (BorderThickness.Left * 0.5));
                _clipRect.RoundTopLeft = true;
            }
            if (CornerRadius.TopRight > 0.0)
            {
                // Set only while RadiusX is still under 0.1, so the first positive corner in the
                // order TopLeft, TopRight, BottomLeft, BottomRight fixes one radius shared by all
                // rounded corners.
                if (Math.Abs(_clipRect.RadiusX) < 0.1)
                {
                    _clipRect.RadiusY = _clipRect.RadiusX = radius = Math.Max(0.0, CornerRadius.TopRight - (BorderThickness.Left * 0.5));
                }
                _clipRect.RoundTopRight = true;
            }
            if (CornerRadius.BottomLeft > 0.0)
            {
                if (Math.Abs(_clipRect.RadiusX) < 0.1)
                {
                    _clipRect.RadiusY = _clipRect.RadiusX = radius = Math.Max(0.0, CornerRadius.BottomLeft - (BorderThickness.Left * 0.5));
                }
                _clipRect.RoundBottomLeft = true;
            }
            if (CornerRadius.BottomRight > 0.0)
            {
                if (Math.Abs(_clipRect.RadiusX) < 0.1)
                {
                    _clipRect.RadiusY = _clipRect.RadiusX = radius = Math.Max(0.0, CornerRadius.BottomRight - (BorderThickness.Left * 0.5));
                }
                _clipRect.RoundBottomRight = true;
            }

            _clipRect.Width = Child.RenderSize.Width;
            _clipRect.Height = Child.RenderSize.Height;
            child.Clip = _clipRect.GetDefiningGeometry;
        }
    }
}
