/*
 * Base for result view models. It owns the row collection and the chip name, both filled from a
 * run's XML by LoadResults, and exposes the fixed column header texts. It also exposes two flags,
 * computed from the current rows on every read, that decide whether the molecular weight and
 * aim-for columns are shown.
 */
using System;
using System.Collections.ObjectModel;
using System.Linq;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Common.ViewModels;
using Solrato.Platform20.Control.ImmobilizationResult.Services;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ImmobilizationResult.ViewModels
{
    public abstract class ResultViewModelBase: ValidatingViewModel
    {
        /// <summary>
        /// Created once and never replaced; LoadResults clears and refills it, so bindings to this
        /// collection stay attached across reloads.
        /// </summary>
        private readonly ObservableCollection<ResultItemViewModel> _resultCollection;
        private string _chip;
        private readonly ILogger _logger;


        protected ResultViewModelBase(ILogHandler logHandler)
        {
            _logger = logHandler.GetLogger(typeof(ResultViewModelBase));

            _logger.Debug("Entering ResultViewModel Constructor");
            _resultCollection = new ObservableCollection<ResultItemViewModel>();
            _logger.Debug("Exiting ResultViewModel Constructor");
        }

        public ObservableCollection<ResultItemViewModel> ResultCollection
        {
            get { return _resultCollection; }
        }

        public string Chip
        {
            get { return _chip; }
            // SetAndRaise stores the value and raises the change notification for Chip, so bound
            // views update when a run is loaded.
            private set { SetAndRaise(value, () => Chip, ref _chip); }
        }

        public static string StepName
        {
            get { return "Result"; }
        }

        public bool IsMolecularWeightVisible
        {
            get
            {
                // True as soon as any row has a molecular weight.
                return ResultCollection != null && ResultCollection.Any(x => x.MolecularWeight != null);
            }
        }

        /// <summary>
        /// Depends on the exact "Aim for" text that ResultItemViewModel.Procedure returns for
        /// AimFor steps.
        /// </summary>
        public bool IsAImForRun
        {
            get
            {
                return (ResultCollection != null && ResultCollection.Any(x => x.Procedure == "Aim for"));
            }
        }

        /// <summary>
        /// The chip is set before the rows are cleared. When parsing fails, the chip may already
        /// have changed while the old rows remain. The XML is parsed twice, once for the chip and
        /// once for the rows, and a null RunData makes XElement.Parse throw.
        /// </summary>
        public void LoadResults(Run run)
        {
            _logger.Debug("Entering LoadResults Method");

            if (run == null)
            {
                throw new ArgumentNullException("run");
            }

            Chip = XmlResultRepositoryHandler.GetChipNameFromResults(run.RunData);
            _resultCollection.Clear();
            var results = XmlResultRepositoryHandler.LoadResultsFromXml(run.RunData);
            foreach (var result in results)
            {
                _resultCollection.Add(new ResultItemViewModel(result));
            }

            _logger.Debug("Exiting LoadResults Method");
        }

        public string HeaderImmobilizationDate
        {
            get { return "Date"; }
        }

        public string HeaderChannel
        {
            get { return "Channel"; }
        }

        public string HeaderFlowCell
        {
            get { return "Flow cell"; }
        }

        public string HeaderCycleType
        {
            get { return "Step"; }
        }

        public string HeaderLigand
        {
            get { return "Ligand"; }
        }

        public string HeaderResponseBound
        {
            get { return "Response bound (RU)"; }
        }

        public string HeaderResponseFinal
        {
            get { return "Response final (RU)"; }
        }

        public string HeaderMolecularWeight
        {
            get { return "Molecular weight (Da)"; }
        }

        public string HeaderProcedure
        {
            get { return "Procedure"; }
        }

        public string HeaderTargetLevel
        {
            get { return "Target level (RU)"; }
        }

        public string HeaderTargetReached
        {
            get { return "Target reached"; }
        }
    }
}
