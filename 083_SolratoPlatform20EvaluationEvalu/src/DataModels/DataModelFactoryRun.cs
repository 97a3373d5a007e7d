/*
 * Carries a run entity together with its zero-based position, its full run folder path and its
 * published procedure folder path, which DataModelFactory uses to number the run and build its
 * metadata.
 */
using Solrato.Platform20.DAL.Entity.Models;

namespace Solrato.Platform20.Evaluation.EvaluationManagement.DataModels
{
    public class DataModelFactoryRun
    {
        public Run Entity { get; }
        public int RunOrderIndex { get; }
        public string FullRunFolderPath { get; }
        public string FullPublishedProcedureFolderPath { get; }

        public DataModelFactoryRun(Run entity, int runOrderIndex, string fullRunFolderPath, string fullPublishedProcedureFolderPath)
        {
            Entity = entity;
            RunOrderIndex = runOrderIndex;
            FullRunFolderPath = fullRunFolderPath;
            FullPublishedProcedureFolderPath = fullPublishedProcedureFolderPath;

        }
    }
}
