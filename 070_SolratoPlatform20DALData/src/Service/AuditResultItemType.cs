namespace Solrato.Platform20.DAL.Data.Service
{
    /// <summary>
    /// Corresponds to Information.ItemType. Contains the item type on which action is taken.
    /// </summary>
    public enum AuditResultItemType : byte
    {
        /// <summary>
        /// Stored as a byte; append new item types at the end rather than renumbering existing
        /// ones.
        /// </summary>
        None = 0,
        User = 1,
        Folder = 2,
        Method = 3,
        Run = 4,
        Evaluation = 5,
        EvaluationMethod = 6,
        PublishedProcedure = 7,
        NewSoftwareVersion = 8,
        UserDefined=9,
        SignatureSetting = 10,
        PredictionModel = 11
    }
}
