/*
 * Builds the default evaluation and procedure signature configurations. Each gets a fresh Id and a
 * single Approve signature config with purpose "Approve", its own new Id, and AuthorizedUsers left
 * unset. IsEnabled stays at its default false, since neither factory sets it.
 */
namespace Solrato.Platform20.Common.GxP.Models.ArtifactSignatures.Configuration
{
    public class DefaultSignaturesConfigCreator
    {
        public static EvaluationSignaturesConfigModel CreateDefaultEvaluationSignaturesConfigModel()
        {
            var config = EvaluationSignaturesConfigModel.CreateWithNewId();
            AddApproveSignatureConfig(config);
            return config;
        }

        public static ProcedureSignaturesConfigModel CreateDefaultProcedureSignaturesConfigModel()
        {
            var config = ProcedureSignaturesConfigModel.CreateWithNewId();
            AddApproveSignatureConfig(config);
            return config;
        }

        private static void AddApproveSignatureConfig(SignaturesConfigModelBase signaturesConfigModel)
        {
            var approveConfig = ApproveSignatureConfigModel.CreateWithNewId();
            approveConfig.Purpose = "Approve";
            signaturesConfigModel.SignatureConfigs.Add(approveConfig);
        }
    }
}
