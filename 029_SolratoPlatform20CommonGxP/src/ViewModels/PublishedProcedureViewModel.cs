/*
 * Presents a regulated procedure, treating the last entry of its PublishedVersions as the current
 * version. It exposes Revise and Withdraw commands that forward to
 * IEditPublishedProcedureViewModel. Whether each command can run, and what its tooltip says,
 * follow HasPending and IsWithdrawn, both taken from that current version. CreateVersionhistory
 * loads every version of the procedure from the database and wraps each one for display, passing
 * on the IShowMethodCallback given at construction.
 */
using System;
using System.Collections.Generic;
using System.Windows.Input;
using System.Linq;
using Solrato.Platform20.Common.Commands;
using Solrato.Platform20.Common.PropertyChangedSupport;
using Solrato.Platform20.DAL.Data.Service;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.GxP.ViewModels
{
    public class PublishedProcedureViewModel : PropertyChangedNotifier
    {
        /// <summary>
        /// Set only by the three-argument constructor and handed to each history row; it stays null
        /// after the parameterless constructor.
        /// </summary>
        private readonly IShowMethodCallback _showMethodCallback;

        public string Name { get; set; }
        public string Description { get; set; }
        public string VersionStatus { get; }
        public MethodTemplate MethodTemplate { get; set; }
        public EvaluationTemplate EvaluationTemplate { get; set; }
        public MethodTemplateVersion MethodTemplateVersion { get; set; }
        public EvaluationTemplateVersion EvaluationTemplateVersion { get; set; }
        public string Comment { get; set; }
        public string ApprovedBy { get; }
        public string UserName { get; }
        public DateTime ApprovedDate { get; }
        public string Version { get; }
        public DateTime EffectiveDate { get; set; }

        private PublishedProcedure _publishedProcedureModel;
        private bool _isWithdrawn;
        private bool _hasPending;

        public bool IsWithdrawn
        {
            get => _isWithdrawn;
            set
            {
                _isWithdrawn = value;
               this.CanWithdraw();
            }
        }

        public bool HasPending
        {
            get => _hasPending;
            set
            {
                _hasPending = value;
                this.CanEdit();
            }
        }

        public ICommand EditCommand { get; }
        public ICommand WithdrawCommand { get; }

        /// <summary>
        /// Pairs with CanWithdraw: the same IsWithdrawn flag that disables withdrawing also selects
        /// the text explaining why.
        /// </summary>
        public string WithdrawPublishedProcedureButtonTooltip
        {
            get
            {
                if (this.IsWithdrawn)
                {
                    return "Not possible to withdraw an already withdrawn procedure";
                }
                return "Withdraw regulated procedure";
            }
        }

        /// <summary>
        /// Pairs with CanEdit: a pending last version blocks revising, and this text explains that.
        /// </summary>
        public string EditPublishedProcedureButtonTooltip
        {
            get
            {
                if (this.HasPending)
                {
                    return "Not possible to revise when last revision has pending status. (Withdraw to make changes)";
                }
                return "Revise (creates new revision)";
            }
        }

        /// <summary>
        /// Leaves both commands and the model null, with both dates set to today, so only the plain
        /// properties are filled.
        /// </summary>
        public PublishedProcedureViewModel()
        {
            EffectiveDate = DateTime.Today;
            ApprovedDate = DateTime.Today;
        }

        public PublishedProcedureViewModel(PublishedProcedure publishedProcedure, IEditPublishedProcedureViewModel callback, IShowMethodCallback showMethodCallback)
        {
            _showMethodCallback = showMethodCallback;
            // CanEdit and CanWithdraw are passed as the canExecute checks for the two commands.
            EditCommand = new DelegateCommand(callback.EditPublishedProcedure, CanEdit);
            WithdrawCommand = new DelegateCommand(callback.WithdrawPublishedProcedure, CanWithdraw);

            Name = publishedProcedure.Name;

            // The last version in collection order is treated as current. If there is none, only
            // Name is filled and everything else keeps its default.
            var currentPublishedVersion = publishedProcedure.PublishedVersions.LastOrDefault();
            if (currentPublishedVersion != null)
            {
                VersionStatus = currentPublishedVersion.PublishedVersionStatus.ToString();
                // Withdrawn is read from the stored Status, while pending is read from the
                // PublishedVersionStatus.
                IsWithdrawn = currentPublishedVersion.Status == PublishedStatus.Cancelled;
                HasPending = currentPublishedVersion.PublishedVersionStatus == PublishedVersionStatus.Pending;
                // CreateVersionhistory reads this model's PublishedProcedureId, and it is set only
                // when a current version exists.
                PublishedProcedureModel = publishedProcedure;
                MethodTemplateVersion = currentPublishedVersion.MethodTemplateVersion;
                EvaluationTemplateVersion = currentPublishedVersion.EvaluationTemplateVersion;
                Comment = currentPublishedVersion.Comment;
                ApprovedBy = currentPublishedVersion.CreatedBy?.FullName;
                UserName = currentPublishedVersion.CreatedBy?.IdentityName;
                ApprovedDate = currentPublishedVersion.CreatedDate.LocalDateTime;
                Version = currentPublishedVersion.VersionNumber.ToString();
                EffectiveDate = currentPublishedVersion.EffectiveDate.LocalDateTime;
                Description = currentPublishedVersion.Description;
            }
        }

        /// <summary>
        /// Used as the withdraw command's canExecute check; it returns false once the current
        /// version is withdrawn.
        /// </summary>
        private bool CanWithdraw()
        {
            if (this.IsWithdrawn)
            {
                return false;
            }
            return true;
        }

        /// <summary>
        /// Used as the revise command's canExecute check; it returns false while the current
        /// version is pending.
        /// </summary>
        private bool CanEdit()
        {
            if (this.HasPending)
            {
                return false;
            }
            return true;
        }

        public PublishedProcedure PublishedProcedureModel
        {
            get { return _publishedProcedureModel; }
            set { _publishedProcedureModel = value; }
        }

        /// <summary>
        /// A service is opened for each call and disposed before the rows are built. Rows come out
        /// in the order the service returns them, and an empty result gives an empty list.
        /// </summary>
        public List<PublishedProcedureVersionHistoryEntryViewModel> CreateVersionhistory(string databaseConnectionString)
        {
            IList<PublishedVersion> versionsdata;

            using (var service = new PublishedProcedureService(databaseConnectionString))
            {
                versionsdata = service.GetPublishedVersions(PublishedProcedureModel.PublishedProcedureId);
            }

            var versionhistory = new List<PublishedProcedureVersionHistoryEntryViewModel>();

            foreach (var publishedversion in versionsdata)
            {
                versionhistory.Add(new PublishedProcedureVersionHistoryEntryViewModel(publishedversion, _showMethodCallback));
            }

            return versionhistory;
        }
    }
}
