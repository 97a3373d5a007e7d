/*
 * Builds the dip view for one run. It loads the detector reads from the provider once, wraps them
 * in DipDetectorReadModel objects, and hands them to a filter model that both exports read from,
 * so the exports follow the filter. Dispose disposes the filter and clears the field, but the
 * exports keep their own reference to it.
 */
using System;
using System.Collections.Generic;

namespace Solrato.Platform20.Control.ApplicationManagement.Models.Dip
{
    public sealed class DipModel : IDisposable
    {
         private DipChartFilterModel _filter;

        public IDetectorReadProvider DetectorReadProvider { get; }

        public DipChartFilterModel Filter => _filter;

        public DipChartExport Export { get; }

        public DipChartDetectorViewFormatExport ExportToDetectorViewerFormat { get; }

        public DipModel(IDetectorReadProvider readProvider)
        {
            this.DetectorReadProvider = readProvider;

            // Reads are loaded only here, so later changes at the provider do not reach the
            // filter; DetectorReadsFromCurrentRun builds a fresh set on each call.
            _filter = new DipChartFilterModel(DetectorReadsFromCurrentRun());

            Export = new DipChartExport(Filter);
            ExportToDetectorViewerFormat = new DipChartDetectorViewFormatExport(Filter, this.DetectorReadProvider);
        }
        
        public List<DipDetectorReadModel> DetectorReadsFromCurrentRun()
        { 
            return this .DetectorReadProvider.GetDetectorReads().ConvertAll(r => new DipDetectorReadModel(r));
        }

        public void Dispose()
        {
            // The null check and the reset to null make repeated Dispose calls do nothing.
            if (_filter != null)
            {
                _filter.Dispose();
                _filter = null;
            }
        }
    }
}
