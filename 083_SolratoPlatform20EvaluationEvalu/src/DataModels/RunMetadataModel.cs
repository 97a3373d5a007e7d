using System;
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    /// <summary>
    ///   Metadata about a run.
    /// </summary>
    public class RunMetadataModel
    {
        /// <param name="runId"> The run id </param>
        /// <param name="runNumber"> The run number </param>
        /// <param name="folder"> The folder </param>
        /// <param name="fullFolderPath"> The full folder path </param>
        /// <param name="name"> The name </param>
        /// <param name="description"> The description </param>
        /// <param name="createdDate"> The created date </param>
        /// <param name="createdByFullName"> The created by user full name </param>
        /// <param name="modifiedDate"> The modified date </param>
        /// <param name="modifiedByFullName"> The modified by user full name </param>
        /// <param name="instrumentType"> The instrument type </param>
        /// <param name="instrumentId"> The instrument id </param>
        /// <param name="methodName"> The method file name, with a relative path </param>
        /// <param name="createdByIdentityName"> The created by identity name </param>
        /// <param name="isMdlMethod"> A value indicating whether the method is an mdl method </param>
        /// <param name="isTool"> A value indicating whether the run is a tool run </param>
        /// <param name="cycleCount"> The number of recorded cycles </param>
        /// <param name="endTimestamp"> The end timestamp of the run </param>
        /// <param name="chipData"> Information about the chip </param>
        /// <param name="dataCollectionRate"> Data collection rate </param>
        /// <param name="runningBuffer"> The running buffer </param>
        public RunMetadataModel(Guid runId,
                                int runNumber,
                                Folder folder,
                                string fullFolderPath,
                                string name,
                                string description,
                                DateTimeOffset modifiedDate,
                                string modifiedByFullName,
                                InstrumentType instrumentType,
                                int instrumentId,
                                DateTimeOffset createdDate,
                                string createdByFullName,
                                string createdByIdentityName,
                                string methodName,
                                bool isMdlMethod,
                                bool isTool,
                                int cycleCount,
                                DateTimeOffset? endTimestamp,
                                ChipDataModel chipData,
                                float dataCollectionRate,
                                string runningBuffer,
                                string runMethodAsXml)
        {
            RunId = runId;
            RunNumber = runNumber;
            Folder = folder;
            FullFolderPath = fullFolderPath;
            Name = name;
            Description = description;
            ModifiedDate = modifiedDate;
            ModifiedByFullName = modifiedByFullName;
            InstrumentType = instrumentType;
            InstrumentId = instrumentId;
            CreatedDate = createdDate;
            CreatedByFullName = createdByFullName;
            CreatedByIdentityName = createdByIdentityName;
            // The parameter is documented as a relative path but stored under the name
            // MethodAbsoluteName. Callers should go by the constructor parameter, not the property
            // name.
            MethodAbsoluteName = methodName;
            IsMdlMethod = isMdlMethod;
            IsTool = isTool;
            CycleCount = cycleCount;
            EndTimestamp = endTimestamp;
            ChipData = chipData;
            DataCollectionRate = dataCollectionRate;
            RunningBuffer = runningBuffer;
            // RunMethodAsXml is the only property with a public setter. Every other value is fixed
            // once construction is done.
            RunMethodAsXml = runMethodAsXml;
        }

        /// <summary>
        ///   Gets the run id.
        /// </summary>
        public Guid RunId { get; }

        /// <summary>
        ///   Gets the run number.
        /// </summary>
        public int RunNumber { get; }

        /// <summary>
        ///   Gets the folder.
        ///   <remarks>
        ///     This functionality is not supported by the the sir.
        ///   </remarks>
        /// </summary>
        public Folder Folder { get; }

        /// <summary>
        ///   Gets the full folder path (can be null).
        ///   <remarks>
        ///     This functionality is not supported by the the sir.
        ///   </remarks>
        /// </summary>
        public string FullFolderPath { get; }

        /// <summary>
        ///   Gets the name of the run.
        /// </summary>
        public string Name { get; }

        /// <summary>
        ///   Gets the description of the run.
        /// </summary>
        public string Description { get; }

        /// <summary>
        ///   Gets the created date.
        /// </summary>
        public DateTimeOffset CreatedDate { get; }

        /// <summary>
        ///   Gets the created by user through the full name.
        /// </summary>
        public string CreatedByFullName { get; }

        /// <summary>
        ///   Gets the created by identity name.
        /// </summary>
        public string CreatedByIdentityName { get; }

        /// <summary>
        ///   Gets the modified date.
        /// </summary>
        public DateTimeOffset ModifiedDate { get; }

        /// <summary>
        ///   Gets the modified by user through the full name.
        /// </summary>
        public string ModifiedByFullName { get; }

        /// <summary>
        ///   Gets the instrument type.
        /// </summary>
        public InstrumentType InstrumentType { get; }

        /// <summary>
        ///   Gets the instrument id.
        /// </summary>
        public int InstrumentId { get; }

        /// <summary>
        ///   Gets the method name, with a relative path.
        /// </summary>
        public string MethodAbsoluteName { get; }

        /// <summary>
        ///   Gets a value indicating whether the method is an mdl method.
        /// </summary>
        public bool IsMdlMethod { get; }

        /// <summary>
        ///   Gets a value indicating whether the run is a tool run.
        /// </summary>
        public bool IsTool { get; }

        /// <summary>
        ///   Gets the number of cycles recorded for this run.
        /// </summary>
        public int CycleCount { get; }

        /// <summary>
        ///   Gets the data collection rate.
        /// </summary>
        public float DataCollectionRate { get; }

        /// <summary>
        ///   Gets the end timestamp of the run.
        /// </summary>
        public DateTimeOffset? EndTimestamp { get; }

        /// <summary>
        ///   Gets the running buffer.
        /// </summary>
        public string RunningBuffer { get; }

        /// <summary>
        ///   Gets information about the chip used for this run.
        /// </summary>
        public ChipDataModel ChipData { get; }

        /// <summary>
        ///   Gets or sets the run method as an xml string.
        /// </summary>
        public string RunMethodAsXml { get; set; }
    }
}
