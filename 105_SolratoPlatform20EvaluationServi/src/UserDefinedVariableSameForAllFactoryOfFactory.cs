/*
 * Chooses which user-defined-variable same-for-all factory to build. The choice rests on the
 * entity version read from the evaluation definition XML and, when that version is exactly 19, on
 * the evaluation's four-part version number. A true check gives the working factory, and a false
 * check gives the no-op variant.
 */
using Solrato.Platform20.DAL.Entity.Models;
using Solrato.Platform20.DAL.Entity.Version.Common;
using Solrato.Platform20.Evaluation.EvaluationManagement.DataModels;

namespace Solrato.Platform20.Evaluation.Services
{
    internal static class UserDefinedVariableSameForAllFactoryOfFactory
    {
        public static IUserDefinedVariableSameForAllFactory CreateUserDefinedVariableSameForAllFactory(string evaluationDefinition, Version evaluationVersion)
        {
            return IsUserDefinedVariableSameForAllFactoryUsed(evaluationDefinition, evaluationVersion)
                    ? new UserDefinedVariableSameForAllFactory()
                    : new NoUserDefinedVariableSameForAllFactory();
        }

        private static bool IsUserDefinedVariableSameForAllFactoryUsed(string evaluationDefinition, Version evaluationVersion)
        {
            // A null or empty definition cannot be read for a version, so it counts as used.
            if (string.IsNullOrEmpty(evaluationDefinition))
            {
                return true;
            }

            var entityVersion = EntityVersionReader.ReadEntityVersionFromXml(evaluationDefinition);

            // Entity versions above 19 always use the factory, and versions below 19 never do.
            if (entityVersion > 19)
            {
                return true;
            }

            if (entityVersion < 19)
            {
                return false;
            }

            // At entity version 19 with no evaluation version, the factory is used.
            if (evaluationVersion == null)
            {
                return true;
            }

            var evaluation5Version = new System.Version(evaluationVersion.Version1, evaluationVersion.Version2, evaluationVersion.Version3, evaluationVersion.Version4);

            return evaluation5Version > new System.Version(5, 0, 11, 20712) || evaluation5Version == new System.Version(5, 0, 11, 0);
        }
    }
}
