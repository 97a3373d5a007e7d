/*
 * Disposable run-result view model contract: takes Run updates via UpdateControls and offers
 * printing and PDF export, each with an availability flag.
 */
using System;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Interfaces.RunResult
{
    public interface IRunResultViewModel : IDisposable, IControlUpdater<Run>
    {
        bool CanPrint { get; }
        bool CanExportPdf { get; }
        void Print();
        void ExportPdf();
        bool IncludeRunInformationInPrint { get; }
    }
}
