/*
 * Shows and prints the immobilization results of one stored run. The constructor hands the run to
 * UpdateControls, which loads the rows through the base class when the run has RunData. Printing
 * puts the run-information block first and then a results table built from the base class's
 * headers, visibility flags and row view models. PDF export reports itself as unavailable, and
 * calling it throws.
 */
using System;
using System.Globalization;
using System.Windows.Documents;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.Print;
using Solrato.Platform20.Control.Interfaces.RunResult;
using Solrato.Platform20.DAL.Entity.Models;
using Run = Solrato.Platform20.DAL.Entity.Models.Run;

namespace Solrato.Platform20.Control.ImmobilizationResult.ViewModels
{
    public class ResultRunViewModel: ResultViewModelBase, IRunResultViewModel, IPrintable
    {
        private Run _run;
        private readonly IPrintable _runInformationPrintable;

        /// <summary>
        /// The base constructor runs first, so the logger and the empty collection exist before
        /// UpdateControls loads rows.
        /// </summary>
        public ResultRunViewModel(Run run, IPrintable runInformationPrintable, ILogHandler logHandler) : base(logHandler)
        {
            _run = run;
            _runInformationPrintable = runInformationPrintable;
            UpdateControls(run);
        }

        public bool IsRenderBeforePrintNeeded
        {
            get { return false; }
        }

        /// <summary>
        /// The run-information block is added before the results block, and this order sets their
        /// order on the printed page.
        /// </summary>
        public Block ToFlowDocumentBlock()
        {
            var result = PrintFactory.NewSection;
            result.Blocks.Add(_runInformationPrintable.ToFlowDocumentBlock());
            result.Blocks.Add(ResultFlowDocBlock());

            return result;
        }

        /// <summary>
        /// Copies each row into a ResultRowData. Responses are formatted as "{0:0.0} " with a
        /// trailing space, so 12.34 becomes "12.3 ", and missing responses become empty strings.
        /// The aim-for columns appear only when at least one row's Procedure is "Aim for".
        /// </summary>
        public Block ResultFlowDocBlock()
        {
            var immobilizationResultData = new ImmobilizationResultData
            {
                ReportHeader = "Immobilization result - Chip " + Chip,
                HeaderChannel = HeaderChannel,
                HeaderFlowCell = HeaderFlowCell,
                HeaderCycleType = HeaderCycleType,
                HeaderLigand = HeaderLigand,
                HeaderMolecularWeight = HeaderMolecularWeight,
                IsMolecularWeightVisible = IsMolecularWeightVisible,
                IsChannelVisible = IsChannelColumnVisible,
                HeaderProcedure = HeaderProcedure,
                HeaderTargetLevel = HeaderTargetLevel,
                HeaderTargetReached = HeaderTargetReached,
                IsAimForColumnsVisible = IsAImForRun,
                HeaderResponseBound = HeaderResponseBound,
                HeaderResponseFinal = HeaderResponseFinal,
                ResultRowDatas = new System.Collections.Generic.List<ResultRowData>()
            };
            foreach (var resultItem in ResultCollection)
            {
                immobilizationResultData.ResultRowDatas.Add(
                    new ResultRowData
                        {
                            Channel = resultItem.Channel,
                            FlowCell = resultItem.FlowCell,
                            CycleType = resultItem.CycleType,
                            Ligand = resultItem.Ligand,
                            ResponseBound = resultItem.ResponseBound.HasValue ? string.Format(CultureInfo.CurrentCulture, "{0:0.0} ", resultItem.ResponseBound.Value) : string.Empty,
                            ResponseFinal = resultItem.ResponseFinal.HasValue ? string.Format(CultureInfo.CurrentCulture, "{0:0.0} ", resultItem.ResponseFinal.Value) : string.Empty,
                            MolecularWeight = resultItem.MolecularWeight,
                            Procedure = resultItem.Procedure,
                            TargetLevel = resultItem.TargetLevel.ToString(CultureInfo.CurrentCulture),
                            TargetReached = resultItem.TargetReached
                        });
            }

            return PrintFactory.BuildImmobilizationResultBlock(immobilizationResultData);
        }

        #region Override
        /// <summary>
        /// A null argument keeps the current run and reloads it. A run without RunData leaves the
        /// existing rows as they are instead of clearing them.
        /// </summary>
        public void UpdateControls(Run run)
        {
            if (run != null)
            {
                _run = run;
            }
            if (_run != null && _run.RunData != null)
            {
                LoadResults(_run);
            }
        }

        /// <summary>
        /// Reads _run.Instrument on each access, so a run and its Instrument must be set before
        /// this is bound or printed.
        /// </summary>
        public bool IsChannelColumnVisible
        {
            get { return _run.Instrument.Type.IsSeries8InstrumentType(); }
        }

        public bool CanPrint
        {
            get { return true; }
        }

        public bool CanExportPdf
        {
            get { return false; }
        }

        /// <summary>
        /// The run's Name is passed to PrintFactory together with this object, whose
        /// ToFlowDocumentBlock supplies the content.
        /// </summary>
        public void Print()
        {
            PrintFactory.Print(this, _run.Name, true);
        }

        public void ExportPdf()
        {
            throw new NotSupportedException();
        }

        public bool IncludeRunInformationInPrint
        {
            get { return true; }
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }
        #endregion
    }
}
