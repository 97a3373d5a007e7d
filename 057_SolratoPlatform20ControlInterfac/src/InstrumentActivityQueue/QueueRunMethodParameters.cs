/*
 * Method-run parameters for putting a method on the instrument activity queue. They extend
 * InstrumentActivityParametersMethodRun with an activity name, a ready-to-send flag and a saved
 * flag. The full constructor stores the method model, run type, MDL method, template and run
 * identity, and clears the processor, callbacks, chip requirements and runtime predictor. The two
 * shorter constructors forward to it with Guid.Empty as the run id; the shortest also passes a
 * null run name and Guid.Empty as the folder.
 */
namespace Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue
{
    using System;
    using DAL.Entity.Models;

    public class QueueRunMethodParameters : InstrumentActivityParametersMethodRun
    {
        public QueueRunMethodParameters(MethodRunType methodRunType, object methodModel, string instrumentActivityName, bool readyToSendToInstrument,
            string mdlMethod, MethodTemplate methodTemplate, Guid runId, string runName, Guid folderId)
        {
            MethodModel = methodModel;
            this.MethodRunType = methodRunType;
            InstrumentActivityName = instrumentActivityName;
            ReadyToSendToInstrument = readyToSendToInstrument;
            MdlMethod = mdlMethod;
            MethodTemplate = methodTemplate;
            RunId = runId;
            RunName = runName;
            FolderId = folderId;

            Processor = null;
            InteractiveRunCallback = null;
            Callback = null;
            DoNotCheckRunOptions = false;
            AllowStartWithoutChip = false;
            RequiredChipType = null;
            RuntimePredictor = null;
            // Description is copied from the template and stays null when no template is given.
            Description = methodTemplate?.Description;
        }

        public QueueRunMethodParameters(MethodRunType methodRunType, object methodModel, string instrumentActivityName, bool readyToSendToInstrument,
            string mdlMethod, MethodTemplate methodTemplate)
            : this(methodRunType, methodModel, instrumentActivityName, readyToSendToInstrument, mdlMethod, methodTemplate, Guid.Empty, null, Guid.Empty)
        {
        }

        public QueueRunMethodParameters(MethodRunType methodRunType, object methodModel, string instrumentActivityName, bool readyToSendToInstrument,
            string mdlMethod, MethodTemplate methodTemplate, string runName, Guid folderId)
            : this(methodRunType, methodModel, instrumentActivityName, readyToSendToInstrument, mdlMethod, methodTemplate, Guid.Empty, runName, folderId)
        {
        }

        public string InstrumentActivityName { get; }
        public bool ReadyToSendToInstrument { get; }
        /// <summary>
        /// Defaults to true unless a caller clears it after construction.
        /// </summary>
        public bool IsMethodSaved { get; set; } = true;
    }
}
