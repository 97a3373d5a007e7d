/*
 * Groups an AssayManager, a session, a control-software flag and an IProcedureSignatureStarter for
 * managing procedure signatures. Checking whether signing is enabled, starting the workflow and
 * refreshing context all pass straight through to the starter. Applied signatures for a published
 * procedure version are read through the assay manager's ArtifactSignatureDataProvider.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Solrato.Platform20.Common.AssayManagement.Business.AssayManager;
using Solrato.Platform20.Common.AssayManagement.Interfaces;
using Solrato.Platform20.Common.AssayManagement.Models.BrowseData;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.SignatureModels;
using Solrato.Platform20.Common.GxP.Models.ArtifactSignatures;
using Solrato.Platform20.Common.SecurityManagement;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Common.GxP.Models
{
    public class ManageProcedureModel
    {
        private readonly IProcedureSignatureStarter _procedureSignatureStarter;

        public AssayManager AssayManager { get; }
        public SolratoSessionInfo Session { get;  }
        public bool IsControlSoftwareMode { get;  }
        
        public ManageProcedureModel(AssayManager assayManager, SolratoSessionInfo session, bool isControlSoftwareMode, 
            IProcedureSignatureStarter procedureSignatureStarter)
        {
            _procedureSignatureStarter = procedureSignatureStarter;
            AssayManager = assayManager;
            Session = session;
            IsControlSoftwareMode = isControlSoftwareMode;
        }

        /// <summary>
        /// The value is read from the starter on each access and never cached in this model.
        /// </summary>
        public bool IsSigningEnabled => _procedureSignatureStarter.IsProcedureSigningEnabled;

        /// <summary>
        /// A single starter call both starts the workflow and applies the starting signature for
        /// the given procedure version.
        /// </summary>
        public void StartSignatureWorkflow(Guid procedureId, int procedureVersion, string signatureComment)
        {
            _procedureSignatureStarter.StartProcedureSignatureWorkflowAndApplyStartSignature(
                procedureId, procedureVersion, signatureComment);
        }

        public IEnumerable<AppliedSignature> AppliedSignatures(PublishedVersion model)
        {
            // The lookup item carries only the published procedure id and version number; no other
            // browse fields are set.
            var browseData = new PublishedProcedureBrowseData
            {
                PublishedProcedureId = model.PublishedProcedureId,
                PublishedProcedureVersion = model.VersionNumber
            };
            // A null result from the provider becomes an empty sequence, so callers can enumerate
            // without checking for null.
            return AssayManager.ArtifactSignatureDataProvider.AppliedSignatures(browseData) ??
                   Enumerable.Empty<AppliedSignature>();
        }

        public void RefreshContext()
        {
            _procedureSignatureStarter.RefreshContext();
        }
    }
}
