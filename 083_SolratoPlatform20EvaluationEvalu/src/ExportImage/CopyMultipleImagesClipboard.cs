/*
 * Wraps clipboard clear, set and get so that each call is retried when the clipboard raises a
 * COMException, as it does when it cannot be opened. Clear and set use the same retry loop as get
 * by being wrapped in a function that returns null.
 */
using System;
using System.Runtime.InteropServices;
using System.Threading;
using System.Windows;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.ExportImage
{
    /// <summary>
    /// Before each clipboard operation is attempted, make sure the clipboard is usable
    /// </summary>
    public sealed class CopyMultipleImagesClipboard : ICopyMultipleImagesClipboard
    {
        public void Clear()
        {
            RetryAtComException(Clipboard.Clear);
        }

        public void SetData(string format, object data)
        {
            RetryAtComException(() => Clipboard.SetData(format, data));
        }

        public object GetData(string format)
        {
            return RetryAtComException(() => Clipboard.GetData(format));
        }

        private static void RetryAtComException(Action action)
        {
            RetryAtComException(() =>
            {
                action();
                return null;
            });
        }

        private static object RetryAtComException(Func<object> func)
        {
            // try until we can access the clipboard or until we try too many times
            var retryCount = 0;

            while (true)
            {
                retryCount++;
                try
                {
                    return func();
                }
                catch (COMException)
                {
                    // Ten attempts are made in total with a half-second pause between them. The
                    // calling thread can therefore block for about 4.5 seconds before the last
                    // exception is rethrown; other exception types escape at once.
                    if (retryCount >= 10)
                    {
                        throw;
                    }

                    Thread.Sleep(500);
                }
            }
        }
    }
}
