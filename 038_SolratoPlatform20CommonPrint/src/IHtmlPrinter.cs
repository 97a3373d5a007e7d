/*
 * Contract for printing an HTML string; implementers must be disposable.
 */
using System;

namespace Solrato.Platform20.Common.Print
{
    public interface IHtmlPrinter : IDisposable
    {
        void PrintHtml(string html);
    }
}
