/*
 * Lets XAML give a view model a ClipboardActions object through which it can copy an element's
 * rendering to the clipboard or save it to a file. The behavior writes its associated element and
 * off-screen flag into that object when attached, when the property changes, and whenever the
 * owning window is activated. If one actions instance is bound to several behaviors, the last
 * writer wins. ImageClipboardHandler renders either the element itself or a new ContentControl
 * that shows the element's DataContext, produces both a metafile and a bitmap, and hands them to
 * SystemClipboard.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Solrato.Platform20.Common.Clipboard;
using Solrato.Platform20.Common.Extensions;
using Solrato.Platform20.Common.Resources.Helpers;
using Solrato.Platform20.Common.Services;
using Microsoft.Xaml.Behaviors;

namespace Solrato.Platform20.Common.Resources.Behaviors
{
    /// <summary>
    /// Rendering size and optional font size for a clipboard copy. Each dimension is raised to at
    /// least 1.
    /// </summary>
    public class ClipboardSettings
    {
        public Size Size { get; }
        public double? FontSize => myFontSize;
        private readonly double? myFontSize;

        public ClipboardSettings(double width, double height)
        {
            // Example: width 0 becomes 1, width -5 becomes 1, and height 250.5 stays 250.5.
            Size = new Size(EnsureOnePixel(width), EnsureOnePixel(height));
            myFontSize = null;
        }

        public ClipboardSettings(double width, double height, double fontSize)
        {
            Size = new Size(EnsureOnePixel(width), EnsureOnePixel(height));
            myFontSize = fontSize;
        }

        private static double EnsureOnePixel(double d)
        {
            return Math.Max(1, d);
        }
    }

    /// <summary>
    /// Holds the target element and rendering mode that the behavior writes in. Every call builds a
    /// fresh handler from the current values, so the latest behavior to write is the one used.
    /// </summary>
    public sealed class ClipboardActions
    {
        internal FrameworkElement Control { get; set; }
        internal bool UseOffScreenRendering { get; set; }

        public void CopyToClipboard()
        {
            BusyMouseCursor.Show();
            new ImageClipboardHandler(Control, UseOffScreenRendering).CopyToClipboard();
        }

        public void CopyToClipboard(ClipboardSettings settings)
        {
            BusyMouseCursor.Show();
            new ImageClipboardHandler(Control, UseOffScreenRendering).CopyToClipboard(settings);
        }

        public void SaveToFile()
        {
            BusyMouseCursor.Show();
            new ImageFileHandler(Control, UseOffScreenRendering).SaveToFile();
        }
    }

    public class ClipboardImageBehavior : Behavior<FrameworkElement>
    {
        /// <summary>
        /// The change callback moves the associated element from the old actions instance to the
        /// new one.
        /// </summary>
        public static readonly DependencyProperty ClipboardActionsProperty =
            DependencyProperty.Register(nameof(ClipboardActions), typeof(ClipboardActions), typeof(ClipboardImageBehavior),
                new PropertyMetadata(null, OnActionsChanged));

        public static readonly DependencyProperty UseOffScreenRenderingProperty =
            DependencyProperty.Register("UseOffScreenRendering", typeof(bool), typeof(ClipboardImageBehavior), new PropertyMetadata(false));

        public ClipboardActions ClipboardActions
        {
            get => (ClipboardActions)GetValue(ClipboardActionsProperty);
            set => SetValue(ClipboardActionsProperty, value);
        }

        public bool UseOffScreenRendering
        {
            get => (bool)GetValue(UseOffScreenRenderingProperty);
            set => SetValue(UseOffScreenRenderingProperty, value);
        }

        /// <summary>
        /// If the property is set before the behavior is attached, AssociatedObject is null. In
        /// that case FindWindow returns null, no handler is added, and OnAttached later fills in
        /// the element.
        /// </summary>
        private static void OnActionsChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (ClipboardImageBehavior)d;

            if (e.OldValue is ClipboardActions oldActions) {
                // The old control is captured before it is cleared, so its window's Activated
                // handler can still be found and removed.
                var oldControl = oldActions.Control;
                oldActions.Control = null;
                oldActions.UseOffScreenRendering = false;
                behavior.RemoveWindowActivatedHandler(oldControl);
            }

            if (e.NewValue is ClipboardActions newActions) {
                var control = behavior.AssociatedObject;
                newActions.Control = control;
                newActions.UseOffScreenRendering = behavior.UseOffScreenRendering;
                behavior.AddWindowActivatedHandler(control);
            }
        }

        /// <summary>
        /// Finding the window requires the element to be in a window, so the handler is added at
        /// once only if the element is already loaded, and otherwise on Loaded.
        /// </summary>
        protected override void OnAttached()
        {
            base.OnAttached();

            var actions = ClipboardActions;
            var control = AssociatedObject;
            if (actions != null)
            {
                actions.Control = control;
                actions.UseOffScreenRendering = UseOffScreenRendering;
            }

            if (control.IsLoaded)
            {
                AddWindowActivatedHandler(control);
            }
            else
            {
                control.Loaded += OnAssociatedObjectLoaded;
            }
        }

        private void OnAssociatedObjectLoaded(object sender, RoutedEventArgs e)
        {
            var control = (FrameworkElement)sender;
            // Unsubscribes so the handler is added only once for this attach.
            control.Loaded -= OnAssociatedObjectLoaded;
            AddWindowActivatedHandler(control);
        }

        protected override void OnDetaching()
        {
            base.OnDetaching();

            var actions = ClipboardActions;
            var control = AssociatedObject;
            if (actions != null)
            {
                actions.Control = control;
                actions.UseOffScreenRendering = UseOffScreenRendering;
            }

            // Covers a detach that happens before the element ever loaded.
            control.Loaded -= OnAssociatedObjectLoaded;
            RemoveWindowActivatedHandler(control);
        }

        private void AddWindowActivatedHandler(DependencyObject control)
        {
            var window = FindWindow(control);
            if (window == null)
            {
                return;
            }

            // A weak event keeps the window's Activated event from holding the behavior alive.
            WeakEventManager<Window, EventArgs>.AddHandler(window, nameof(window.Activated), OnWindowActivated);
        }

        private void RemoveWindowActivatedHandler(DependencyObject control)
        {
            var window = FindWindow(control);
            if (window == null)
            {
                return;
            }

            WeakEventManager<Window, EventArgs>.RemoveHandler(window, nameof(window.Activated), OnWindowActivated);
        }

        /// <summary>
        /// Returns null for a null control without calling the ancestor search.
        /// </summary>
        private static Window FindWindow(DependencyObject control)
        {
            if (control == null)
            {
                return null;
            }

            return control.FindAncestor<Window>();
        }

        /// <summary>
        /// Re-points the shared actions to this behavior's element each time its window gains
        /// activation.
        /// </summary>
        private void OnWindowActivated(object sender, EventArgs e)
        {
            var actions = ClipboardActions;
            if (actions != null)
            {
                actions.Control = AssociatedObject;
                actions.UseOffScreenRendering = UseOffScreenRendering;
            }
        }
    }

    internal class ImageClipboardHandler
    {
        private readonly FrameworkElement _control;
        private readonly bool _useOffScreenRendering;
        private readonly SystemClipboard _clipboard;

        internal ImageClipboardHandler(FrameworkElement control, bool useOffScreenRendering)
        {
            _control = control;
            // Binds ApplicationCommands.Copy on the control, so the copy command copies at the
            // control's actual size.
            _control?.CommandBindings.Add(new CommandBinding(ApplicationCommands.Copy, executed: (sender, e) => CopyToClipboard()));
            _useOffScreenRendering = useOffScreenRendering;
            _clipboard = new SystemClipboard();
        }

        public void CopyToClipboard()
        {
            if (_control == null)
            {
                return;
            }

            // Uses the current actual size. For example, a collapsed element measuring 0 by 0 is
            // rendered at 1 by 1.
            CopyToClipboard(new ClipboardSettings(_control.ActualWidth, _control.ActualHeight));
        }

        public void CopyToClipboard(ClipboardSettings settings)
        {
            if (_control == null || settings == null)
            {
                return;
            }

            if (_useOffScreenRendering)
            {
                CopyToClipboardWithOffScreenRendering(settings);
            }
            else
            {
                CopyToClipboardWithOnScreenRendering(settings);
            }
        }

        private void CopyToClipboardWithOffScreenRendering(ClipboardSettings settings)
        {
            // The temporary ContentControl shows the DataContext through whatever template
            // resolves for it. It is never added to a visual tree, and the on-screen element is
            // left untouched.
            var contentControl = new ContentControl { Content = _control.DataContext };

            if (settings.FontSize.HasValue)
            {
                // The font size is set only on the temporary control.
                contentControl.SetValue(Control.FontSizeProperty, settings.FontSize);
            }

            RenderAndCopy(contentControl, settings);
        }

        private void CopyToClipboardWithOnScreenRendering(ClipboardSettings settings)
        {
            // If FontSize has no local value, this returns DependencyProperty.UnsetValue. Setting
            // UnsetValue back later clears the value instead of pinning it.
            var localValue = _control.ReadLocalValue(Control.FontSizeProperty);

            if (settings.FontSize.HasValue)
            {
                _control.SetValue(Control.FontSizeProperty, settings.FontSize);
            }

            // The finally block restores the original font size even if rendering throws.
            try
            {
                RenderAndCopy(_control, settings);
            }
            finally
            {
                if (settings.FontSize.HasValue)
                {
                    _control.SetValue(Control.FontSizeProperty, localValue);
                }
            }
        }

        private void RenderAndCopy(FrameworkElement element, ClipboardSettings settings)
        {
            // Renders the same element at the same size twice, once as a metafile and once as a
            // bitmap, and hands both to the clipboard in one call.
            _clipboard.PasteImageSpecial(RenderAsEmf(element, settings), RenderAsBitmap(element, settings));
        }

        private static System.Windows.Media.Imaging.BitmapSource RenderAsBitmap(System.Windows.FrameworkElement element, ClipboardSettings settings)
        {
            // Renders onto a white background.
            return FrameworkElementImageRenderer.RenderAsBitmap(element, System.Windows.Media.Brushes.White, settings.Size);
        }

        private static System.Drawing.Imaging.Metafile RenderAsEmf(System.Windows.FrameworkElement element, ClipboardSettings settings)
        {
            return new System.Drawing.Imaging.Metafile(FrameworkElementImageRenderer.RenderAsEmf(element, settings.Size));
        }
    }
}
