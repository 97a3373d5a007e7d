/*
 * Checks pieces of the BLR export built from in-memory cycles and curves. The event log tests pass
 * cycle events out of time order and compare the exact text CycleEventLogDataBuilder returns. That
 * text is a first line followed by one "F<time>;<id>;<parameters>" line per event, sorted by time.
 * The curve stream tests call two private static builders through reflection and check a binary
 * segment record and a keyword text.
 */
using System;
using System.Linq;
using System.Reflection;
using Solrato.Platform20.Common.CurveMath;
using Solrato.Platform20.Common.Export;
using Solrato.Platform20.DAL.Entity.Models;
using Xunit;

namespace Solrato.Tests.Export
{
    /// <summary>
    /// The BLR EventLog stream: injection events get their injection number, and a single cycle
    /// kinetics group is renamed to "Sample n #k" the way the BLR import reads it back.
    /// </summary>
    public class BlrEventLogTests
    {
        /// <summary>
        /// Events are added in the order given. The one empty curve is where the single-cycle test
        /// registers its InjectData entries.
        /// </summary>
        private static Cycle CreateCycle(params (int Time, short Id, string Parameters)[] events)
        {
            var cycle = new Cycle();
            cycle.Curves.Add(new Curve());
            foreach (var e in events)
            {
                cycle.CycleEvents.Add(new CycleEvent { EventTime = e.Time, EventId = e.Id, EventParameters = e.Parameters });
            }

            return cycle;
        }

        [Fact]
        public void CycleEventLogDataBuilder_NumbersAnalyteInjectionsAndDropsDecimals()
        {
            // Worked trace, sorted by time: the 1000 event's "f30.5" is written as "f30". The
            // analyte events become "Sample 1" at 2000 (id 33) and stay "Sample 1" at 2500 (id
            // 34). They move on to "Sample 2" at 3000 (id 33), so only id 33 starts a new number.
            var cycle = CreateCycle((3000, 33, "iAnalyte"), (1000, 28, "f30.5"), (2000, 33, "iAnalyte"), (2500, 34, "iAnalyte"));

            Assert.Equal("2\nF1000;28;f30\nF2000;33;iSample 1\nF2500;34;iSample 1\nF3000;33;iSample 2\n",
                BlrFileExport.CycleEventLogDataBuilder(cycle));
        }

        [Fact]
        public void CycleEventLogDataBuilder_SingleCycleKineticsGroup_CountsWithinGroupUntilDissociationEnd()
        {
            var cycle = CreateCycle((1000, 33, "iSingleCycleKinetics"), (2000, 34, "iSingleCycleKinetics"),
                (3000, 33, "iSingleCycleKinetics"), (4000, 37, "iSingleCycleKinetics"), (5000, 33, "iAnalyte"));
            var injections = cycle.Curves.First().InjectDataCollection;
            // Three InjectData entries of the single cycle kinetics type with indices 1, 1, 2 give
            // the numbers within the group.
            foreach (var index in new[] { 1, 1, 2 })
            {
                injections.Add(new InjectData { Index = index, InjectType = InjectionType.SingleCycleKinetics });
            }

            // Within the group the id 33 events take #1 and then #2, and the following events keep
            // the current one. After the id 37 event the group is closed, so the next analyte
            // injection at 5000 is counted as "Sample 2".
            Assert.Equal("2\nF1000;33;iSample 1 #1\nF2000;34;iSample 1 #1\nF3000;33;iSample 1 #2\nF4000;37;iSample 1 #2\nF5000;33;iSample 2\n",
                BlrFileExport.CycleEventLogDataBuilder(cycle));
        }
    }

    /// <summary>
    /// Curve streams of the BLR file: the segment record and the curve keywords.
    /// </summary>
    public class BlrCurveStreamTests
    {
        /// <summary>
        /// Finds the named non-public static method on BlrFileExport and invokes it. A
        /// TargetInvocationException is unwrapped so a test sees the exception the method itself
        /// threw.
        /// </summary>
        private static T CallPrivate<T>(string name, params object[] arguments)
        {
            try
            {
                return (T)typeof(BlrFileExport).GetMethod(name, BindingFlags.NonPublic | BindingFlags.Static).Invoke(null, arguments);
            }
            catch (TargetInvocationException e)
            {
                throw e.InnerException;
            }
        }

        [Fact]
        public void SegmentRecord_WithoutOffsetKeepsDeltaAndPointCountWhereTheImportReadsThem()
        {
            var curve = new Curve();
            curve.XDeltaValues.Add(new XDeltaValue { Curve = curve, Index = 0, DeltaValue = 0.5m });

            // One delta value of 0.5 and three points with no offset.
            var record = CallPrivate<byte[]>("BuildSegmentedCurveYData", curve, new XyValues(new[] { 0f, 0.5f, 1f }, new[] { 1.0, 2.0, 3.0 }));

            // The expected layout is a 44-byte header plus 4 bytes per y value, so 56 bytes for
            // three points. The delta is read as a double at byte 16 and the point count as an
            // Int32 at byte 40.
            Assert.Equal(44 + 3 * 4, record.Length);
            Assert.Equal(0.5, BitConverter.ToDouble(record, 16));
            Assert.Equal(3, BitConverter.ToInt32(record, 40));
        }

        [Fact]
        public void CurveKeywords_ChannelFromCurveMetadataIsKept()
        {
            var cycle = new Cycle();
            var curve = new Curve();
            curve.CurveMetaDataCollection.Add(new CurveMetaData { Key = "Channel", Value = "3" });

            // Only the cycle, the curve and the arguments shown are passed. The test expects the
            // Channel metadata value to appear as its own "Channel=3" line.
            var keywords = CallPrivate<string>("BuildCycleKeywordData", cycle, null, false, curve, false);

            Assert.Contains("\nChannel=3\n", keywords);
        }
    }
}
