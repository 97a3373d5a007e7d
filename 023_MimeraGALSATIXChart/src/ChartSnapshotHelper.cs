using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Packaging;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using System.Windows.Threading;
using System.Windows.Xps.Packaging;
using System.Security.Permissions;
using Mimera.GALSATIX.Chart.ExceptionAndResources;



namespace Mimera.GALSATIX.Chart
{
   /// <summary>
   ///   Provides helper methods
   /// </summary>
   public static class ChartSnapshotHelper
   {
      #region Methods

      /// <summary>
      ///   Method to get the image encoder
      /// </summary>
      /// <param name="imageExtension">
      ///   image extension
      /// </param>
      /// <returns>
      ///   returns the image encoder
      /// </returns>
      /// <exception cref="ArgumentException">
      ///   Thrown when the image extension isn't supported yet
      /// </exception>
      internal static BitmapEncoder GetImageEncoder(string imageExtension)
      {
         // Matching is exact and case-sensitive, so "PNG" or ".png" falls to the default branch
         // and throws; callers strip the leading dot first.
         switch (imageExtension)
         {
            case "bmp":
               return new BmpBitmapEncoder();
            case "jpg":
               return new JpegBitmapEncoder();
            case "gif":
               return new GifBitmapEncoder();
            case "png":
               return new PngBitmapEncoder();
            case "tiff":
               return new TiffBitmapEncoder();
            case "wmp":
               return new WmpBitmapEncoder();
            // Every extension with no encoder case lands here, including "xps" and "xaml", which
            // GetEnumForExtension does accept.
            default:
               throw new ArgumentException("Passed Extension not supported Yet");
         }
      }

      /// <summary>
      ///   Method to create a chart snapshot
      /// </summary>
      /// <param name="objFramework">
      ///   Object Path
      /// </param>
      /// <param name="requiredSize">
      ///   the size required for the snapshot
      /// </param>
      /// <param name="isResizeRequired">
      ///   the boolean value denoting if resize is required
      /// </param>
      /// <returns>
      ///   returns a bitmap
      /// </returns>
      [SecurityPermission(SecurityAction.LinkDemand)]
      public static BitmapSource CreateChartSnapshot(
         FrameworkElement objFramework,
         Size requiredSize,
         bool isResizeRequired = true)
      {
         if (objFramework == null)
         {
            throw new ArgumentNullException("objFramework");
         }

         // The transform is saved so it can be put back after the resized render; the unscaled
         // path never changes it.
         Transform storeTransform = objFramework.LayoutTransform;
         double actualWidth = objFramework.ActualWidth;
         double actualHeight = objFramework.ActualHeight;

         // Casting truncates toward zero, so a size of 99.9 gives 99 pixels.
         int requiredWidth = (int)requiredSize.Width;
         int requiredHeight = (int)requiredSize.Height;
         RenderTargetBitmap bmpSource;

            // With resize, the element is scaled and re-laid out before its bounds are read;
            // without it, the render DPI is scaled instead and layout is left alone.
            if (isResizeRequired)
         {
            // The scale is required divided by actual; for an actual width of 800 and a required
            // width of 400 the X scale is 0.5. An actual size of zero divides by zero and gives an
            // infinite scale.
            objFramework.LayoutTransform = new ScaleTransform(
                    requiredWidth / actualWidth,
                    requiredHeight / actualHeight);
            objFramework.UpdateLayout();

            // Both dispatcher calls wait until queued work at Loaded priority has run, so the new
            // transform is laid out before the bounds are measured.
            objFramework.Dispatcher.BeginInvoke(
                DispatcherPriority.Loaded, new Action(() => { return; })).Wait();

            objFramework.Dispatcher.Invoke(DispatcherPriority.Loaded, new Action(() => {}));
           
               // The bitmap size comes from the measured descendant bounds, so after this line the
               // requested size no longer sets the output dimensions.
               Rect bounds = VisualTreeHelper.GetDescendantBounds(objFramework);
               requiredWidth = (int) bounds.Width;
               requiredHeight = (int) bounds.Height;
               // Any failure while building or rendering the bitmap is reported as a
               // FormatException. In that case the transform is not restored, because the restore
               // lines come after this block.
               try
               {
                  bmpSource = new RenderTargetBitmap(
                     requiredWidth, 
                     requiredHeight, 
                     96d, 
                     96d, 
                     PixelFormats.Pbgra32);
                   DrawingVisual drawingVisual = new DrawingVisual();
                  using (DrawingContext drawingContext = drawingVisual.RenderOpen())
                  {
                     // Use VisualBrush to fill the DrawingVisual
                     VisualBrush visualBrush = new VisualBrush(objFramework);
                     // A VisualBrush paints the element at its laid-out size into a rectangle
                     // starting at the origin, so offsets of the element inside its parent do not
                     // shift the image.
                     drawingContext.DrawRectangle(visualBrush, null, new Rect(0, 0, requiredWidth, requiredHeight));
                  }
                  // Render the DrawingVisual to the RenderTargetBitmap
                  bmpSource.Render(drawingVisual);
               }
               catch (Exception)
               {
                  throw new FormatException(string.Format("Required Size is outside the bounds of allowed size"));
               }

            // The saved transform is restored and laid out again, so the on-screen chart goes back
            // to its earlier layout.
            objFramework.LayoutTransform = storeTransform;
            objFramework.UpdateLayout();
            return bmpSource;
         }

         // The output keeps the requested pixel size and scales the DPI so the whole element fits.
         // For example, a required width of 400 against an actual width of 800 gives 48 DPI. An
         // element with zero actual size divides by zero here.
         bmpSource = new RenderTargetBitmap(
            requiredWidth,
            requiredHeight,
            (96d * requiredWidth) / actualWidth,
            (96d * requiredHeight) / actualHeight,
            PixelFormats.Pbgra32);
         bmpSource.Render(objFramework);

         return bmpSource;
      }

      /// <summary>
      ///   Method to get file name from uri
      /// </summary>
      /// <param name="uri">
      ///   uri of the file
      /// </param>
      /// <returns>
      ///   returns the file name
      /// </returns>
      public static string GetFileName(Uri uri)
      {
         if (uri == null)
         {
            throw new ArgumentNullException("uri");
         }

         // The extra null test always passes here. Relative URIs do not support Segments, so the
         // file name is taken as the text after the last '/'.
         if (uri != null && !uri.IsAbsoluteUri)
         {
            string[] parts = uri.OriginalString.Split('/');
            // A string that ends in '/' returns an empty name.
            return parts[parts.Length - 1];
         }

         // For an absolute URI the last segment is returned still escaped, so a space comes back
         // as "%20".
         return uri.Segments[uri.Segments.Length - 1];
      }

      /// <summary>
      ///   Method to convert the bitmap to the stream
      /// </summary>
      /// <param name="bitmap">
      ///   the bitmap instance
      /// </param>
      /// <param name="stream">
      ///   the stream instance
      /// </param>
      /// <param name="fileExtension">
      ///   the file extension
      /// </param>
      [SecurityPermission(SecurityAction.LinkDemand)]
      internal static void SaveBitmapToStream(
          BitmapSource bitmap,
         Stream stream,
         string fileExtension)
      {
         if (bitmap == null)
         {
            throw new ArgumentNullException("bitmap");
         }

         if (stream == null)
         {
            throw new ArgumentNullException("stream");
         }

         if (string.IsNullOrEmpty(fileExtension))
         {
            // The exception message is the extension itself, which is null or empty here.
            throw new ArgumentException(fileExtension);
         }

         BitmapEncoder imageEncoder = null;
         // An unsupported extension shows a message box and writes nothing to the stream. No
         // exception reaches the caller.
         try
         {
            imageEncoder = GetImageEncoder(fileExtension);
         }
         catch (ArgumentException ex)
         {
            MessageBox.Show(ex.Message);
         }
         finally
         {
            // Encoding runs in finally only when an encoder was created. A failure while encoding
            // propagates even though the lookup failure was swallowed.
            if (imageEncoder != null)
            {
               imageEncoder.Frames.Add(BitmapFrame.Create(bitmap));
               imageEncoder.Save(stream);
            }
         }
      }

      /// <summary>
      ///   Bitmaps still downloading, with the file path they are to be saved to
      /// </summary>
      private static readonly Dictionary<BitmapSource, string> PendingBitmaps = new Dictionary<BitmapSource, string>();

      /// <summary>
      ///   Method to save bitmap to a file
      /// </summary>
      /// <param name="bitmap">
      ///   the bitmap instance
      /// </param>
      /// <param name="filePath">
      ///   the file path
      /// </param>
      [SecurityPermission(SecurityAction.LinkDemand)]
      internal static void SaveBitmapToFile(BitmapSource bitmap, string filePath)
      {
         // An empty path is reported to the user and nothing is saved. A null bitmap is not
         // checked, and the next line will throw on it.
         if (string.IsNullOrEmpty(filePath))
         {
            ExceptionMessageHandler.ShowMessage("Error","File path can not be empty.");
            return;
         }

         // A bitmap that is still downloading is parked until it finishes, and
         // OnBitmapDownloadCompleted saves it then. A second save of the same bitmap before
         // completion replaces the path but adds a second handler.
         if (bitmap.IsDownloading)
         {
            ChartSnapshotHelper.PendingBitmaps[bitmap] = filePath;
            bitmap.DownloadCompleted += OnBitmapDownloadCompleted;
            return;
         }

         // A path with no extension gives an empty string rather than null, so it reaches
         // SaveBitmapToStream, which then throws ArgumentException.
         string extension = Path.GetExtension(filePath);
         if (extension != null)
         {
            string fileExtension = extension.TrimStart('.');

            // The target folder is created first so the FileStream does not fail for a missing
            // directory.
            string directoryName = Path.GetDirectoryName(filePath);
            if (!string.IsNullOrEmpty(directoryName))
            {
               if (!Directory.Exists(directoryName))
               {
                  Directory.CreateDirectory(directoryName);
               }
            }

            try
            {
               // FileMode.Create truncates an existing file. If the extension is unsupported, the
               // file is still created but left empty.
               using (FileStream stream = new FileStream(filePath, FileMode.Create, FileAccess.Write))
               {
                  SaveBitmapToStream(bitmap, stream, fileExtension);
               }
            }
            catch (IOException ex)
            {
               MessageBox.Show("Unable to Save the Chart. " + ex.Message);
            }
         }
      }

      /// <summary>
      ///   Method to save the chart as xaml or xps
      /// </summary>
      /// <param name="uiElement">
      ///   the UIElement instance
      /// </param>
      /// <param name="format">
      ///   the save file format
      /// </param>
      /// <param name="filePath">
      ///   the file path
      /// </param>
      internal static void SaveChartoDocument(
         UIElement uiElement,
         ChartSavingFormat format,
         string filePath)
      {
         // Formats other than Xps and Xaml are silently ignored.
         if (format == ChartSavingFormat.Xps)
         {
            // An existing file is overwritten. Disposing the document and then the package flushes
            // the XPS content to disk.
            using (Package package = Package.Open(filePath, FileMode.Create))
            {
               using (XpsDocument doc = new XpsDocument(package))
               {
                  XpsDocument.CreateXpsDocumentWriter(doc).Write(uiElement);
               }
            }
         }
         else if (format == ChartSavingFormat.Xaml)
         {
            MessageBox.Show("Save as XAML not supported Yet.");
         }
      }

      /// <summary>
      ///   Method to save bitmap download completed
      /// </summary>
      /// <param name="sender">
      ///   Event source
      /// </param>
      /// <param name="e">
      ///   instance containing the event data
      /// </param>
      private static void OnBitmapDownloadCompleted(object sender, EventArgs e)
      {
         BitmapSource sourceBitmap = (BitmapSource)sender;
         // The handler is removed first so that the re-entrant save cannot run twice for one
         // download.
         sourceBitmap.DownloadCompleted -= OnBitmapDownloadCompleted;

         // The lookup throws KeyNotFoundException if the bitmap was never registered by
         // SaveBitmapToFile.
         string folder = ChartSnapshotHelper.PendingBitmaps[sourceBitmap];

         PendingBitmaps.Remove(sourceBitmap);
         // Saving again now finds IsDownloading false, so the write goes through.
         SaveBitmapToFile(sourceBitmap, folder);
      }

      /// <summary>
      ///   Method to get the enum value corresponding to image extension
      /// </summary>
      /// <param name="imageExtension">
      ///   the image extension for which to get the enum
      /// </param>
      /// <returns>
      ///   returns the enum corresponding to the extension
      /// </returns>
      /// <exception cref="ArgumentException">
      ///   The Argument is out of Range
      /// </exception>
      internal static ChartSavingFormat GetEnumForExtension(string imageExtension)
      {
         // Unlike GetImageEncoder, this also maps "xps" and "xaml"; the same exact, lowercase
         // matching applies.
         switch (imageExtension)
         {
            case "bmp":
               return ChartSavingFormat.Bmp;
            case "jpg":
               return ChartSavingFormat.Jpg;
            case "gif":
               return ChartSavingFormat.Gif;
            case "png":
               return ChartSavingFormat.Png;
            case "tiff":
               return ChartSavingFormat.Tiff;
            case "wmp":
               return ChartSavingFormat.Wmp;
            case "xps":
               return ChartSavingFormat.Xps;
            case "xaml":
               return ChartSavingFormat.Xaml;
            default:
               throw new ArgumentException("extension");
         }
      }

      #endregion Methods
   }
}
