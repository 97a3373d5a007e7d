/*
 * Drives the tool driver from INI-style tool definitions. The repository parses sequences and page
 * sections, and the runtime predictor adds buffer priming time. The model keeps or drops
 * #if/#else/#endif blocks by instrument type, the state context guards page changes, and input
 * pages validate values against regular expressions.
 */
using System;
using System.Collections.Generic;
using System.Configuration;
using System.Linq;
using Solrato.Platform20.Common.Logging;
using Solrato.Platform20.Control.Interfaces;
using Solrato.Platform20.Control.Interfaces.InstrumentActivityQueue;
using Solrato.Platform20.Control.Interfaces.MultiSystem.Tool.Data;
using Solrato.Platform20.Control.ToolDriver.Factory;
using Solrato.Platform20.Control.ToolDriver.Models;
using Solrato.Platform20.Control.ToolDriver.Services;
using Xunit;

namespace Solrato.Tests.ToolDriver
{
    public class ToolDriverTests
    {
        /// <summary>
        /// A main sequence with one Welcome text page, plus a section whose key restricts it to the
        /// Abcd buffer option.
        /// </summary>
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

            // A sequence's pages come from its PageN entries.
            var pages = repository.GetAllPages("DlgSeqMain");
            Assert.Equal(new[] { "Welcome" }, pages);

            // Welcome has no buffer restriction, so its key resolves for the Ab option too.
            var page = repository.GetPage(repository.GetPageSectionKey(pages[0], BufferSelectorOption.Ab));
            Assert.IsType<TextPage>(page);
            Assert.Equal("Welcome", page.Title);
            Assert.Contains("Insert the chip.", page.Text);
            Assert.Contains("Press next.", page.Text);
            // FinalBufferPosition=B is parsed into the enum value.
            Assert.Equal(BufferPosition.B, page.FinalBufferPosition);
        }

        [Theory]
        [InlineData(BufferSelectorOption.Abcd, false)]
        [InlineData(BufferSelectorOption.Ab, true)]
        public void PageRestrictedToOtherBufferOptionsIsRefused(BufferSelectorOption option, bool refused)
        {
            var repository = new IniConfigurationRepository(new IniParser(), Definition);

            // Section keys come back upper-cased; the restricted page resolves for its matching
            // Abcd option and throws for Ab.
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
            // Runtime is the experiment's 600 s plus 120 s of priming, added only when a buffer
            // position is wanted, differs from the current one, and priming is not disabled. B
            // over A gives 720; the other cases give 600.
            var predictor = new ToolRuntimePredictor(new InstrumentActivityContext { BufferPosition = current }, wanted, 120)
            {
                DoNotAutomaticallyPrimeBuffer = noPriming
            };
            predictor.TimeOfAllSteps.AddExperiment("Run", 600);

            Assert.Equal(TimeSpan.FromSeconds(seconds), predictor.EstimatedRuntime);
        }

        [Theory]
        [InlineData("Solrato8K", "Welcome,Eight,Other")]
        [InlineData("Solrato1K", "Welcome,One")]
        public void ConditionalBlocksOneAfterTheOtherEachKeepTheirOwnElse(string instrumentType, string expectedPages)
        {
            // Two consecutive #if blocks: for Solrato8K the first keeps Eight and the second falls
            // to its #else, giving Other. For Solrato1K the first block is dropped and the second
            // keeps One.
            const string definition =
                "[DlgSeqMain]\r\n" +
                "Page1=Welcome\r\n" +
                "#if InstrumentType = Solrato8K\r\n" +
                "Page2=Eight\r\n" +
                "#endif\r\n" +
                "#if InstrumentType = Solrato1K\r\n" +
                "Page3=One\r\n" +
                "#else\r\n" +
                "Page3=Other\r\n" +
                "#endif\r\n" +
                "[Welcome]\r\ntype=Text\r\ntitle=Welcome\r\n" +
                "[Eight]\r\ntype=Text\r\ntitle=Eight\r\n" +
                "[One]\r\ntype=Text\r\ntitle=One\r\n" +
                "[Other]\r\ntype=Text\r\ntitle=Other\r\n";
            var toolData = new ToolData(new ToolInformationData("tool", "Tool", new string[0]), new ToolPropertiesData(new List<BufferSelectorOption>(), false),
                null, new ToolDefinitionData(definition), definition);

            var model = new ToolDriverModel(toolData, Guid.NewGuid(), BufferSelectorOption.Ab, 0, BufferPosition.A, LogManager.Instance, instrumentType);

            // PageTable is keyed by the upper-cased sequence name, and the pages follow the order
            // of the surviving entries.
            Assert.Equal(expectedPages.Split(','), model.PageTable["DLGSEQMAIN"].Select(page => page.Title));
        }

        [Fact]
        public void RunPageIsRefusedFromAPositioningPageWithoutMethod()
        {
            // The context starts on a text page; the positioning page set next has a tray position
            // but no method.
            var context = new StateContext(null, new TextPage(), null, null, null, null, null);
            // As left by a refused IFC check when the context was built with this start page.
            context.CurrentPageBase = new PositioningPage { TrayPosition = 1 };

            // The change to the run page is refused, and the context stays on the positioning
            // page.
            Assert.False(context.ChangePage(new RunPage(), Guid.NewGuid(), BufferSelectorOption.Ab));
            Assert.IsType<PositioningPage>(context.CurrentPageBase);
        }

        [Theory]
        [InlineData("1234", true)]
        [InlineData("AB12X", false)]
        public void RegexWithAlternativesMustMatchTheWholeValue(string value, bool valid)
        {
            var page = new InputPage();
            // The pattern has two alternatives, and AB12X starts with a match for the first one
            // but has a trailing X.
            page.InputOptionList.Add(new InputBox { Title = "Id", Value = value, ValueType = "regex:[A-Z]{2}[0-9]{2}|[0-9]{4}", ValueErrorMessage = "is not an id." });

            // Verify must match the whole value against one alternative, so 1234 passes and AB12X
            // fails; the out message is discarded.
            Assert.Equal(valid, page.Verify(out _));
        }
    }
}
