/*
 * Bundles what is needed to start a method run: run type, method source, naming, callbacks, rack
 * trays and chip rules. RunNameForDialog reads FolderId, RunName, PublishedVersionId,
 * MethodTemplate and MethodRunType from it.
 */
using System;
using System.Collections.Generic;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue
{
    public class InstrumentActivityParametersMethodRun
    {
        public MethodRunType MethodRunType { get; set; }
        public IStartMethodActivityProcessor Processor { get; set; }
        public IInteractiveRunCallback InteractiveRunCallback { get; set; }
        public IInteractiveRunHandler InteractiveRunHandler { get; set; }
        public Guid RunId { get; set; }
        public string MdlMethod { get; set; }
        public object MethodModel { get; set; }
        public MethodTemplate MethodTemplate { get; set; }
        public Guid FolderId { get; set; }
        public string DisplayName { get; set; }
        public string RunName { get; set; }
        public bool SaveRun { get; set; }
        public string Description { get; set; }
        public Guid UserId { get; set; }
        /// <summary>
        /// Only SetRackTrays can assign this, so it stays null until that method is called.
        /// </summary>
        public List<IRackTray> RackTrays { get; private set; }
        public void SetRackTrays(List<IRackTray> rackTrays)
        {
            RackTrays = rackTrays;
        }
        public IMethodRunCallback Callback { get; set; }
        public bool DoNotCheckRunOptions { get; set; }
        public bool KeepStandbyRunning { get; set; }
        public bool AllowStartWithoutChip { get; set; }
        public string RequiredChipType { get; set; }
        public IRuntimePredictor RuntimePredictor { get; set; }
        /// <summary>
        /// When set, it takes precedence over MethodTemplate in the run-name lookup.
        /// </summary>
        public Guid? PublishedVersionId { get; set; }
        public int PublishedVersionNumber { get; set; }

        /// <summary>
        /// SaveRun is the only flag that defaults to true; the others are set to false, which
        /// matches their default values.
        /// </summary>
        public InstrumentActivityParametersMethodRun()
        {
            DoNotCheckRunOptions = false;
            KeepStandbyRunning = false;
            AllowStartWithoutChip = false;
            SaveRun = true;
        }
    }
}
