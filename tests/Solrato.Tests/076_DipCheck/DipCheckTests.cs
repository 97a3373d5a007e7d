/*
 * Runs the DipCheck parsers on in-memory strings, byte arrays and one temporary file, with no
 * instrument attached. DipParser splits a dip line into a header and data values.
 * FastDetectorReader builds a frame from binary chunks and counts frames that were skipped.
 * IfcDataReader reads top-level keys and bracketed sections. InstrumentValueMapper sends key=value
 * lines to registered callbacks and keeps track of which required keys are still missing.
 * IniParser reads a sectioned file.
 */
using System;
using System.IO;
using System.Linq;
using DipCheck;
using Xunit;

namespace Solrato.Tests.DipCheck
{
    /// <summary>
    /// The DipCheck jobs that run without a window, an instrument or WPF: reading dip lines, binary
    /// detector frames, IFC data, instrument values and saved detector view files.
    /// </summary>
    public class DipCheckTests
    {
        /// <summary>
        /// Two line formats. The K format has semicolon-separated R/K/C/D/W tokens and
        /// space-separated data. The other has a comma between row and time and semicolon-separated
        /// data. Its time 2500 must come out as 2.5, while W1.5 gives 1.5 directly.
        /// </summary>
        [Theory]
        [InlineData("R12;K2;C3;DA;W1.5=100 200 300", true, 12, 1.5f)]
        [InlineData("7,2500=100;200;300", false, 7, 2.5f)]
        public void DipLine_HeaderAndDataOfBothFormats(string line, bool isKFormat, int diodeRow, float time)
        {
            var parser = new DipParser();

            // ParseDip returns the header and also sets IsSolratoKFormat and the stored data, so
            // those are read from the same parser after this call.
            var header = parser.ParseDip(line);

            Assert.Equal(isKFormat, parser.IsSolratoKFormat);
            Assert.Equal(diodeRow, header.DiodeRow);
            Assert.Equal(time, header.Time);
            Assert.Equal(new[] { "100", "200", "300" }, parser.GetDipData());
            // In the K format the flow channel comes from the K token (K2 gives 2); the other
            // format has no channel, so it reports DipHeader.NotUsed.
            Assert.Equal(isKFormat ? 2 : DipHeader.NotUsed, header.FlowChannel);
        }

        [Fact]
        public void DetectorFrame_AssembledFromChunks_CountsDroppedFrames()
        {
            var reader = new FastDetectorReader();
            // The header declares 2 rows of 3 pixels and frame number 3, so one frame is 6 ushort
            // values, or 12 bytes.
            reader.StartNewReadout("rows=2 pixels=3 frame=3");
            // Each ushort becomes 2 bytes in the machine's byte order; 65535 checks that the top
            // unsigned value is not read as negative.
            var bytes = new ushort[] { 1, 2, 3, 4, 5, 65535 }.SelectMany(BitConverter.GetBytes).ToArray();

            // The first 4 bytes hold only two values, so the frame is not ready until all 12 bytes
            // have arrived.
            reader.AddBinaryData(bytes.Take(4).ToArray());
            Assert.False(reader.IsReady());
            reader.AddBinaryData(bytes.Skip(4).ToArray());

            Assert.True(reader.IsReady());
            // GetRow(2) returns the second row, so row numbers start at 1 here.
            Assert.Equal(new[] { 4, 5, 65535 }, reader.GetRow(2));
            // GetAllData is indexed from zero: [0, 2] is the first row's third pixel, which is 3.
            Assert.Equal(3, reader.GetAllData()[0, 2]);
            // The first readout is frame 3, so frames 1 and 2 count as dropped (3 - 1 = 2).
            Assert.Equal(2, reader.DroppedFrames);
            reader.StartNewReadout("frame=4");
            // Frame 4 follows frame 3 directly, so the dropped count stays at 2.
            Assert.Equal(2, reader.DroppedFrames);
        }

        [Fact]
        public void IfcData_SectionsParsed_SpotsSortedByChannelAndFlowCell()
        {
            // Top-level keys set the type and counts. Each Detector Map line becomes a spot, and
            // dead-volume lines are kept as raw strings.
            var ifc = new IfcDataReader().ReadInstrumentData(
                "IfcType=Test IFC\nIfcChannelCount=2\nIfcFlowCellCount=4\n[Detector Map]\nR30;K2;C1;DB\nR10;K1;C2;DA\nR20;K1;C1;DA\n" +
                "[Flow Cell Dead Volumes]\nFC1=0.5\n[Other]\nIfcSpotCount=9\n");

            Assert.Equal("Test IFC", ifc.IfcType);
            Assert.Equal(2, ifc.ChannelCount);
            Assert.Equal(4, ifc.FlowCellCount);
            // IfcSpotCount appears only under [Other], and SpotCount stays 0, so that key is not
            // read from that section.
            Assert.Equal(0, ifc.SpotCount);
            // Spots are ordered by channel, then flow cell: K1C1 (row 20), K1C2 (row 10), K2C1
            // (row 30).
            Assert.Equal(new[] { 20, 10, 30 }, ifc.Spots.Select(s => s.DiodeRow));
            Assert.Equal(new[] { "FC1=0.5" }, ifc.DeadVolumes);

            // A negative channel count throws a plain Exception whose message quotes the offending
            // line.
            var ex = Assert.Throws<Exception>(() => new IfcDataReader().ReadInstrumentData("IfcChannelCount=-1"));
            Assert.Equal("InvalidIfcChannelCount in line: IfcChannelCount=-1", ex.Message);
        }

        [Fact]
        public void IfcData_DetectorMapLineWithTrailingSemicolon_Read()
        {
            // The trailing semicolon leaves an empty last token, which must not break the spot.
            var ifc = new IfcDataReader().ReadInstrumentData("[Detector Map]\nR10;K1;C2;DA;\n");

            var spot = Assert.Single(ifc.Spots);
            Assert.Equal(10, spot.DiodeRow);
            // DA gives spot letter A.
            Assert.Equal("A", spot.Spot);
        }

        [Fact]
        public void InstrumentValues_MappedByKey_MissingRequiredKeysReported()
        {
            // Settings holds WPF types that Mono cannot load, so the values are caught here.
            int adCount = 0;
            // Required keys must all be mapped before IsAllMapped is true; optional keys are never
            // reported missing.
            var mapper = new InstrumentValueMapper();
            // The callback receives the sender passed to MapInstrumentOutput and the value text
            // after "=".
            mapper.AddMapKey("[Detection]AdCount", (s, v) => adCount = Convert.ToInt32(v));
            mapper.AddMapKey("DetectorRowMax", (s, v) => { });
            mapper.AddOptionalMapKey("VersionDetectionPGM", (s, v) => { });

            // Key matching ignores case, so "[detection]adcount" reaches the "[Detection]AdCount"
            // callback. The unknown key and the line without "=" are skipped without error.
            mapper.MapInstrumentOutput(null, "[detection]adcount=4\nUnknown=1\nno value here");

            Assert.Equal(4, adCount);
            Assert.False(mapper.IsAllMapped);
            // Only the required key that has not been seen is listed; the optional key is not.
            Assert.Equal("DetectorRowMax", mapper.GetMissingValues());
            // Mapping state builds up across calls, so this second call completes the set.
            mapper.MapInstrumentOutput(null, "DetectorRowMax=252");
            Assert.True(mapper.IsAllMapped);

            // When the callback fails (Convert.ToInt32 cannot read "x"), the failure surfaces as a
            // plain Exception naming the key and the value.
            var ex = Assert.Throws<Exception>(() => mapper.MapInstrumentOutputLine(null, "[Detection]AdCount=x"));
            Assert.Equal("Failed to map key: [Detection]AdCount, assign: 'x'", ex.Message);
        }

        [Fact]
        public void SavedDetectorView_SettingsAndDataLinesRead()
        {
            var file = Path.GetTempFileName();
            try
            {
                // Mixed-case section and key names, and spaces around "=" in "Pixels = 136".
                File.WriteAllText(file, "[DETECTOR VIEWER]\nRows=3\nPixels = 136\n[DATA]\n1;2;3\n");

                var ini = new IniParser(file);

                // Lookup ignores the case of section and key, and the spaces around the value are
                // removed.
                Assert.Equal("136", ini.GetSetting("detector viewer", "pixels"));
                // A key belongs only to the section it appeared in.
                Assert.Null(ini.GetSetting("DATA", "Pixels"));
                Assert.True(ini.ContainsHeader("data"));
                // Lines under [DATA] are collected in _data as raw lines, not as settings.
                Assert.Equal(new[] { "1;2;3" }, ini._data);
            }
            finally
            {
                // Runs in finally, so the temporary file is removed even when an assertion fails.
                File.Delete(file);
            }
        }
    }
}
