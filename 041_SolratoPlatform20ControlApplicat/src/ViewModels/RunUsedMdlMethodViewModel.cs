/*
 * Exposes the method text recorded on a run for display, with its line endings made uniform.
 * Setting Model raises notices for both derived properties. The constructor assigns the field
 * directly, so no notices are raised then.
 */
using System.Diagnostics.CodeAnalysis;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using Solrato.Platform20.Common.Validation;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.ApplicationManagement.ViewModels
{
    [SuppressMessage(
        "ReSharper",
        "MemberCanBePrivate.Global",
        Justification = "Property is used by XAML binding.")]
    public class RunUsedMdlMethodViewModel : ValidationBase
    {
        private Run _model;
        private bool _disposed;

        public bool RunMdlIsPresent => Model != null && !string.IsNullOrEmpty(Model.UsedMdl);

        /// <summary>
        /// Each lone "\n", lone "\r" or "\r\n" becomes "\r\n", e.g. "a\nb\rc" becomes
        /// "a\r\nb\r\nc". A "\r\n" pair is matched whole by the second alternative, so it is never
        /// doubled.
        /// </summary>
        public string RunMdl
            => Model?.UsedMdl == null
                   ? string.Empty
                   : Regex.Replace(Model.UsedMdl, @"\n|\r\n?", "\r\n");

        public Run Model
        {
            get => _model;
            set
            {
                _model = value;
                RaisePropertyChanged(() => RunMdl);
                RaisePropertyChanged(() => RunMdlIsPresent);
            }
        }

        public RunUsedMdlMethodViewModel(Run model)
        {
            _model = model;
        }

        /// <summary>
        /// Clears the run reference once; after that, the _disposed flag lets repeated calls reach
        /// only the base.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    _model = null;
                }

                _disposed = true;
            }

            base.Dispose(disposing);
        }
    }
}
