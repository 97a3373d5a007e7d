using System;
using System.IO.MemoryMappedFiles;
using System.Text;
using Solrato.API.Griffin.Contracts;
using Xunit;

namespace Solrato.Tests.GriffinContracts
{
    /// <summary>
    /// The service-mode broadcast to the Griffin process: the level goes into the shared data area
    /// as a length-prefixed UTF-8 name.
    /// </summary>
    // Shares the named service-mode area with the Griffin services tests, so the two never run at once.
    [Collection("Griffin service mode area")]
    public class GriffinServiceModeTests
    {
        [Fact]
        public void Broadcast_WritesLevelNameIntoSharedArea()
        {
            // The reader side (the Griffin process) holds the area open, as it would in service.
            using (var area = MemoryMappedFile.CreateOrOpen(GriffinServiceModeApi.DataAreaName, GriffinServiceModeApi.DataAreaSize, MemoryMappedFileAccess.ReadWrite))
            {
                GriffinServiceModeApi.SendStartServiceModeBroadcast(GriffinServiceMode.Internal);

                using (var view = area.CreateViewAccessor(0, GriffinServiceModeApi.DataAreaSize, MemoryMappedFileAccess.Read))
                {
                    int length = view.ReadInt32(0);
                    var bytes = new byte[length];
                    view.ReadArray(4, bytes, 0, length);
                    Assert.Equal("Internal", Encoding.UTF8.GetString(bytes));
                }
            }
        }

        [Fact]
        public void Broadcast_RejectsError()
        {
            Assert.Throws<ArgumentException>(() => GriffinServiceModeApi.SendStartServiceModeBroadcast(GriffinServiceMode.Error));
        }
    }
}
