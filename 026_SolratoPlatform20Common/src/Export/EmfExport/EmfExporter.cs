/*
 * Renders a WPF element into an EMF+ dual metafile. The element's visual tree is walked
 * recursively into DrawingGroups, carrying each visual's drawing, effect, clip, opacity, mask,
 * snapping guidelines, and transform combined with its offset. The result is drawn onto a GDI+
 * Graphics backed by a Metafile that writes to the target stream. The metafile bounds are the
 * render size divided by the ratio of physical to logical screen height read from GDI.
 * VisualToEmfStream returns a memory stream rewound to its start so it can be read immediately.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Effects;
using BCDev.XamlToys;
using Color = System.Drawing.Color;
using DrawingGroup = System.Windows.Media.DrawingGroup;
using GuidelineSet = System.Windows.Media.GuidelineSet;
using Matrix = System.Windows.Media.Matrix;
using MatrixTransform = System.Windows.Media.MatrixTransform;
using Size = System.Windows.Size;
using Transform = System.Windows.Media.Transform;
using TranslateTransform = System.Windows.Media.TranslateTransform;
using Vector = System.Windows.Vector;

namespace Solrato.Platform20.Common.Export.EmfExport
{
    public static class EmfExporter
    {
        public static Stream VisualToEmfStream(FrameworkElement visual)
        {
            var stream = new MemoryStream();
            RenderElementToStream(visual, stream);
            // The stream is rewound so callers read from the first byte instead of the end of the
            // written data.
            stream.Position = 0;
            return stream;
        }

        public static void RenderElementToStream(UIElement visual, Stream stream)
        {
            // With a physical height of 2160 and a logical height of 1440 the factor is 1.5, so a
            // 300-wide element gets bounds 200 wide.
            var scalingFactor = ScalingFactorProvider.GetScalingFactor();
            var originalSize = visual.RenderSize;
            var scaledSize = new Size(originalSize.Width / scalingFactor, originalSize.Height / scalingFactor);

            using (var canvas = CreateEmf(stream, new Rect(scaledSize)))
            {
                Utility.RenderDrawingToGraphics(WalkVisual(visual), canvas);
            }
        }

        private static Graphics CreateEmf(Stream wmfStream, Rect bounds)
        {
            // A 1x1 bitmap provides the reference device context the Metafile constructor needs.
            using (var tempGraphics = Graphics.FromImage(new Bitmap(1, 1)))
            {
                return Graphics.FromImage(new Metafile(wmfStream, tempGraphics.GetHdc(), bounds.ToGdiPlus(), MetafileFrameUnit.Pixel, EmfType.EmfPlusDual));
            }
        }

        private static DrawingGroup WalkVisual(Visual visual)
        {
            // Children are appended in visual order after the visual's own content, keeping WPF's
            // back-to-front paint order.
            var drawingGroup = DrawingGroup(visual);

            var childCount = VisualTreeHelper.GetChildrenCount(visual);
            for (var childIndex = 0; childIndex < childCount; ++childIndex)
            {
                var childDrawing = WalkVisual(GetChild(visual, childIndex));
                drawingGroup.Children.Add(childDrawing);
            }

            return drawingGroup;
        }

        private static DrawingGroup DrawingGroup(Visual visual)
        {
            var drawing = VisualTreeHelper.GetDrawing(visual);
            var bitmapEffect = VisualTreeHelper.GetBitmapEffect(visual);
            var bitmapEffectInput = VisualTreeHelper.GetBitmapEffectInput(visual);
            var clip = VisualTreeHelper.GetClip(visual);
            var opacity = VisualTreeHelper.GetOpacity(visual);
            var opacityMask = VisualTreeHelper.GetOpacityMask(visual);
            var guidelineSet = GetGuidelines(visual);
            var transform = GetTransform(visual);

            // When the visual has no effect, clip, mask, guidelines or transform and its opacity
            // is 1, its own drawing is used directly without a wrapping group. An empty group is
            // used instead when the visual has no drawing.
            if (bitmapEffect == null && clip == null && opacityMask == null && guidelineSet == null && transform == null && IsZero(opacity - 1.0))
            {
                return drawing ?? new DrawingGroup();
            }

            var result = new DrawingGroup();
            if (bitmapEffect != null)
            {
                result.BitmapEffect = bitmapEffect;
            }

            if (bitmapEffectInput != null)
            {
                result.BitmapEffectInput = bitmapEffectInput;
            }

            if (clip != null)
            {
                result.ClipGeometry = clip;
            }

            // Opacity is compared with a 2e-5 tolerance, so 0.99999 counts as fully opaque and no
            // opacity is set.
            if (!IsZero(opacity - 1.0))
            {
                result.Opacity = opacity;
            }

            if (opacityMask != null)
            {
                result.OpacityMask = opacityMask;
            }

            if (guidelineSet != null)
            {
                result.GuidelineSet = guidelineSet;
            }

            if (transform != null)
            {
                var matrix = transform.Value;
                // A transform whose offset is infinite or NaN is left off, and the group then
                // draws untransformed.
                if (!double.IsInfinity(matrix.OffsetX) && !double.IsInfinity(matrix.OffsetY) && !double.IsNaN(matrix.OffsetX) && !double.IsNaN(matrix.OffsetY))
                {
                    result.Transform = transform;
                }
            }

            // The drawing goes inside the group, so the clip, opacity and transform set above
            // apply to it and to any children that WalkVisual adds later.
            if (drawing != null)
            {
                result.Children.Add(drawing);
            }

            return result;
        }

        private static GuidelineSet GetGuidelines(Visual visual)
        {
            var xSnappingGuidelines = VisualTreeHelper.GetXSnappingGuidelines(visual);
            var ySnappingGuidelines = VisualTreeHelper.GetYSnappingGuidelines(visual);

            if (xSnappingGuidelines == null && ySnappingGuidelines == null)
            {
                return null;
            }

            var guidelines = new GuidelineSet();
            if (xSnappingGuidelines != null)
            {
                guidelines.GuidelinesX = xSnappingGuidelines;
            }

            if (ySnappingGuidelines != null)
            {
                guidelines.GuidelinesY = ySnappingGuidelines;
            }

            return guidelines;
        }

        /// <summary>
        /// Combines the visual's transform with its offset. With no offset and an identity
        /// transform the result is null. An offset alone gives a translation, and both together
        /// give the matrix translated by the offset. For example, a scale of 2 with offset (10, 5)
        /// maps the point (1, 1) to (12, 7).
        /// </summary>
        private static Transform GetTransform(Visual visual)
        {
            var tfmVisual = VisualTreeHelper.GetTransform(visual);
            var offset = VisualTreeHelper.GetOffset(visual);
            if (IsZero(offset.X) && IsZero(offset.Y))
            {
                if (IsIdentity(tfmVisual))
                {
                    return null;
                }

                return tfmVisual;
            }

            if (IsIdentity(tfmVisual))
            {
                return new TranslateTransform(offset.X, offset.Y);
            }

            var matrix = tfmVisual.Value;
            matrix.Translate(offset.X, offset.Y);
            return new MatrixTransform(matrix);
        }

        private static Visual GetChild(Visual visual, int index)
        {
            // Children that are not Visual, such as 3D visuals, end the walk with
            // NotImplementedException.
            if (!(VisualTreeHelper.GetChild(visual, index) is Visual child))
            {
                throw new NotImplementedException("Only 2D visuals supported");
            }

            return child;
        }

        /// <summary>Determines whether a value is within 2e-5 of zero.</summary>
        private static bool IsZero(double d)
        {
            return Math.Abs(d) < 2e-5;
        }

        /// <summary>Determines whether a transformation is the identity transformation.</summary>
        private static bool IsIdentity(Transform t)
        {
            return (t == null) || t.Value.IsIdentity;
        }
    }

    internal static class ScalingFactorProvider
    {
        /// <summary>
        /// Divides the physical screen height by the logical height GDI reports for the desktop
        /// device context; on an unscaled screen the two are equal and the factor is 1.
        /// </summary>
        internal static float GetScalingFactor()
        {
            using (var screen = Graphics.FromHwnd(IntPtr.Zero))
            {
                var desktop = screen.GetHdc();

                const int VERTRES = 10;  // Vertical height in pixels
                const int DESKTOPVERTRES = 117;  // Physical vertical height in pixels

                var logicalScreenHeight = NativeMethods.GetDeviceCaps(desktop, VERTRES);
                var physicalScreenHeight = NativeMethods.GetDeviceCaps(desktop, DESKTOPVERTRES);

                return (float)physicalScreenHeight / logicalScreenHeight;
            }
        }

        private static class NativeMethods
        {
            [DllImport("gdi32.dll", EntryPoint = "GetDeviceCaps")]
            public static extern int GetDeviceCaps(IntPtr deviceContext, int index);
        }
    }
}
