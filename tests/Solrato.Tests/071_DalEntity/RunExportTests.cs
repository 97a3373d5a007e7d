using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;
using Solrato.Platform20.DAL.Entity.Models;
using Xunit;

namespace Solrato.Tests.DalEntity
{
    /// <summary>
    /// A run that a screen follows through StateChanged is written with the binary formatter, as
    /// a run export does, like any other run; the handler is not written.
    /// </summary>
    public class RunExportTests
    {
        [Fact]
        public void RunWithStateChangedHandler_IsBinarySerializedAndReadBack()
        {
            var run = new Run { RunId = Guid.NewGuid(), Name = "Run 7", State = RunState.Ready };
            run.StateChanged += new RunScreen().OnRunStateChanged;
            var stream = new MemoryStream();

            new BinaryFormatter().Serialize(stream, run);
            stream.Position = 0;
            var read = (Run)new BinaryFormatter().Deserialize(stream);

            Assert.Equal(run.RunId, read.RunId);
            Assert.Equal("Run 7", read.Name);
            Assert.Equal(RunState.Ready, read.State);
            Assert.Null(read.StateChanged);
        }

        /// <summary>Follows a run the way a view model does; like one, it is not serializable.</summary>
        private sealed class RunScreen
        {
            public void OnRunStateChanged(object sender, EventArgs e)
            {
            }
        }
    }
}
