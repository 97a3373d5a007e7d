using System;
using System.Configuration;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.ToolDriver.Models;
using Solrato.Platform20.Control.ToolDriver.Services;
using Xunit;

namespace Solrato.Tests.ToolDriver
{
    public class ToolDriverTests
    {
        private const string Definition =
            "[DlgSeqMain]\r\n" +
            "Page1=Welcome\r\n" +
            "[Welcome]\r\n" +
            "type=Text\r\n" +
            "title=Welcome\r\n" +
            "TextCount=2\r\n" +
            "text1=Insert the chip.\r\n" +
            "text2=Press next.\r\n" +
            "FinalBufferPosition=B\r\n" +
            "[Only4Buffers:BufferOptions=Abcd]\r\n" +
            "type=Text\r\n";

        [Fact]
        public void ToolDefinitionTurnsIntoPagesOfSequence()
        {
            var repository = new IniConfigurationRepository(new IniParser(), Definition);

            var pages = repository.GetAllPages("DlgSeqMain");
            Assert.Equal(new[] { "Welcome" }, pages);

            var page = repository.GetPage(repository.GetPageSectionKey(pages[0], BufferSelectorOption.Ab));
            Assert.IsType<TextPage>(page);
            Assert.Equal("Welcome", page.Title);
            Assert.Contains("Insert the chip.", page.Text);
            Assert.Contains("Press next.", page.Text);
            Assert.Equal(BufferPosition.B, page.FinalBufferPosition);
        }

        [Theory]
        [InlineData(BufferSelectorOption.Abcd, false)]
        [InlineData(BufferSelectorOption.Ab, true)]
        public void PageRestrictedToOtherBufferOptionsIsRefused(BufferSelectorOption option, bool refused)
        {
            var repository = new IniConfigurationRepository(new IniParser(), Definition);

            if (refused)
                Assert.Throws<ConfigurationErrorsException>(() => repository.GetPageSectionKey("Only4Buffers", option));
            else
                Assert.Equal("ONLY4BUFFERS:BUFFEROPTIONS=ABCD", repository.GetPageSectionKey("Only4Buffers", option));
        }

        [Theory]
        [InlineData(BufferPosition.None, BufferPosition.A, false, 600)]
        [InlineData(BufferPosition.B, BufferPosition.B, false, 600)]
        [InlineData(BufferPosition.B, BufferPosition.A, false, 720)]
        [InlineData(BufferPosition.B, BufferPosition.A, true, 600)]
        public void PrimingTimeIsAddedOnlyForABufferChange(BufferPosition wanted, BufferPosition current, bool noPriming, int seconds)
        {
            var predictor = new ToolRuntimePredictor(new InstrumentActivityContext { BufferPosition = current }, wanted, 120)
            {
                DoNotAutomaticallyPrimeBuffer = noPriming
            };
            predictor.TimeOfAllSteps.AddExperiment("Run", 600);

            Assert.Equal(TimeSpan.FromSeconds(seconds), predictor.EstimatedRuntime);
        }
    }
}
