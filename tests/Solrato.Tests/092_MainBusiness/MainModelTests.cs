using System;
using Solrato.Platform20.Evaluation.MainBusiness.Models;
using Xunit;

namespace Solrato.Tests.MainBusiness
{
    public class MainModelTests
    {
        [Fact]
        public void OutsideGxPMode_NoEvaluationCountsAsSigned_AndSigningIsOff()
        {
            // No signing model is given: outside GxP mode it must never be consulted.
            var model = new MainModel(null, null, null, null, null, null, null, false);

            Assert.False(model.IsActiveSignatureEvaluation(Guid.NewGuid()));
            Assert.False(model.IsSigningEnabled);
        }
    }
}
