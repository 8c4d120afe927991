/*
 * Builds TrueCPR logs byte by byte in memory and checks what DiscoveryLog reads from them: the
 * header, compression and event records, the compression-session summaries it derives and places
 * among them, and its CSV export. Header, Summary, Compression and Event each make one record, and
 * Log joins them in the given order, so a test lays out a log exactly as the parser will meet it.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using Common.MemoryUtilities;
using Discovery.LogParser;
using Xunit;

namespace ObroRo.Tests
{
    public class DiscoveryLogTests
    {
        private const ushort RawCompressionEnd = 1024 | 16384; // CompressionEnd with GoodRecoil

        /// <summary>A TrueCPR log header: its log id, start time and lifetime compressions.</summary>
        internal static byte[] Header(uint logId, uint start, uint lifetime)
        {
            // BinaryWriter writes each number little-endian, and each of the four texts fills a
            // zero-padded 32-byte field; the serial still comes back as plain SN-0042.
            var s = new MemoryStream();
            var w = new BinaryWriter(s);
            w.Write((byte)1); w.Write((byte)0); w.Write((ushort)0);
            w.Write(0u); w.Write(0u); w.Write(0u); w.Write(logId); w.Write(start); w.Write(start);
            foreach (var text in new[] { "TCPR", "SN-0042", "1.2", "B" })
            {
                var bytes = new byte[32];
                Encoding.ASCII.GetBytes(text).CopyTo(bytes, 0);
                w.Write(bytes);
            }
            w.Write(0u); w.Write(0u); w.Write(lifetime); w.Write(0u);
            return s.ToArray();
        }

        /// <summary>
        /// The first byte of each record gives its kind, as the cut-short record with its leading 2
        /// shows; here the seconds sit at offset 6 of 36 bytes.
        /// </summary>
        private static byte[] Summary(ushort poweredOnSeconds)
        {
            var bytes = new byte[36];
            bytes[0] = 4;
            BitConverter.GetBytes(poweredOnSeconds).CopyTo(bytes, 6);
            return bytes;
        }

        private static byte[] Compression(byte ticks, ushort status, short depth)
        {
            var bytes = new byte[12];
            bytes[0] = 2;
            bytes[1] = ticks;
            BitConverter.GetBytes(status).CopyTo(bytes, 2);
            BitConverter.GetBytes(depth).CopyTo(bytes, 4);
            return bytes;
        }

        private static byte[] Event(EventTypes type, uint time, bool goodCrc = true)
        {
            var bytes = new byte[16];
            bytes[0] = 3;
            BitConverter.GetBytes((ushort)type).CopyTo(bytes, 2);
            BitConverter.GetBytes(time).CopyTo(bytes, 4);
            new Crc32().Calculate(bytes);
            // Calculate is called for its effect on the buffer, and flipping the last byte
            // afterwards spoils the check, so the parser keeps the event but marks it
            // IncorrectCrc.
            if (!goodCrc) { bytes[15] ^= 0xFF; }
            return bytes;
        }

        private static MemoryStream Log(params byte[][] records)
        {
            return new MemoryStream(records.SelectMany(r => r).ToArray());
        }

        [Fact]
        public void ParsesSessionsIntoSummariesAndWritesCsv()
        {
            const uint start = 1600000000;
            // The first session has ends at ticks 12 and 36; its depths 42 and 50 come from the
            // compressions just before each end, so 10 and 35 don't count. The 24 ticks between
            // the ends make the asserted 0.6 s, or 100 a minute.
            var stream = Log(
                Header(7, start, 1000),
                Summary(10),
                Compression(0, 0, 10), Compression(4, 0, 35), Compression(8, 0, 42), Compression(12, RawCompressionEnd, 0),
                Compression(20, 0, 50), Compression(36, RawCompressionEnd, 0),
                Event(EventTypes.InactivityTimerStart, start + 20),
                Event(EventTypes.InactivityTimerEnd, start + 30),
                Summary(40),
                Compression(40, 0, 30), Compression(80, RawCompressionEnd, 0),
                Event(EventTypes.InactivityTimerStart, start + 60, goodCrc: false),
                new byte[] { 2, 0, 0 }); // a compression record cut short

            var log = new DiscoveryLog(stream);
            var records = log.Records.Cast<object>().ToList();

            var header = records.OfType<LogHeader>().Single();
            Assert.Equal("SN-0042", header.DeviceSerialNumber);
            Assert.Equal(8, records.OfType<LogCompression>().Count()); // the short record is dropped
            var events = records.OfType<LogEvent>().ToList();
            Assert.Equal(3, events.Count);
            Assert.False(events[0].IncorrectCrc);
            Assert.True(events[2].IncorrectCrc);

            var sessions = records.OfType<CompressionSessionSummary>().ToList();
            Assert.Equal(2, sessions.Count);
            // A session's summary comes right after the event that closes it, here the
            // inactivity-timer start.
            Assert.Equal(records.IndexOf(events[0]) + 1, records.IndexOf(sessions[0]));
            Assert.Equal(2u, sessions[0].CompressionCount);
            Assert.Equal((short)42, sessions[0].CompressionDepthMin);
            Assert.Equal((short)50, sessions[0].CompressionDepthMax);
            Assert.Equal((short)46, sessions[0].CompressionDepthAve);
            Assert.Equal(100, sessions[0].GoodRecoilsPercent);
            Assert.Equal(100.0, sessions[0].CompressionRate, 3); // one interval of 0.6 s
            // Sessions are numbered from zero; the second carries the header's lifetime count of
            // 1000.
            Assert.Equal(1u, sessions[1].SessionId);
            Assert.Equal(1u, sessions[1].CompressionCount);
            Assert.Equal(1000u, sessions[1].LifetimeCompressions);

            var csv = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".csv");
            try
            {
                log.SaveAsCsv(csv);
                var lines = File.ReadAllLines(csv);
                Assert.Equal("TrueCPR Log", lines[0]);
                Assert.Contains(lines, l => l.EndsWith("CompressionSessionSummary"));
            }
            finally { File.Delete(csv); }
        }
    }
}
