/*
 * Checks ZipHelper.Unzip in both directions. A zip built here with System.IO.Compression is
 * unpacked, and its files are read back, including one entry in a subfolder. A plain text file
 * passed as an archive must raise a CompressionException that names the file and carries an inner
 * exception.
 */
using System.IO;
using System.IO.Compression;
using System.Text;
using ObroRo.Common.Compression;
using Xunit;

namespace ObroRo.Tests
{
    public class CompressionTests
    {
        [Fact]
        public void ZipIsUnpackedToItsFiles()
        {
            // A random folder under the temp path keeps test runs apart, and the finally block
            // removes it with everything inside even when an assertion fails.
            var folder = Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "CompressionTests", Path.GetRandomFileName()));
            try
            {
                var archive = Path.Combine(folder.FullName, "episode.pdz");
                // Disposing the archive writes its central directory and closes the file, so Unzip
                // must run after this block. Inside it, Unzip would see an incomplete archive.
                using (var zip = new ZipArchive(File.Create(archive), ZipArchiveMode.Create))
                {
                    Write(zip, "waveform.xml", "<waveform/>");
                    // The slash in the entry name is what puts voice.wav into an audio subfolder
                    // of the target, as the second assertion expects.
                    Write(zip, "audio/voice.wav", "RIFF");
                }

                var target = Path.Combine(folder.FullName, "unpacked");
                ZipHelper.Unzip(archive, target);

                Assert.Equal("<waveform/>", File.ReadAllText(Path.Combine(target, "waveform.xml")));
                Assert.Equal("RIFF", File.ReadAllText(Path.Combine(target, "audio", "voice.wav")));
            }
            finally
            {
                folder.Delete(true);
            }
        }

        [Fact]
        public void FileThatIsNoZipGivesCompressionException()
        {
            var file = Path.GetTempFileName();
            try
            {
                File.WriteAllText(file, "not a zip");

                var error = Assert.Throws<CompressionException>(() => ZipHelper.Unzip(file, Path.GetTempPath()));

                Assert.Contains(Path.GetFileName(file), error.Message);
                Assert.NotNull(error.InnerException);
            }
            finally
            {
                File.Delete(file);
            }
        }

        private static void Write(ZipArchive zip, string name, string text)
        {
            // Disposing the writer flushes the text into the entry, and Encoding.ASCII writes no
            // preamble, so each file holds exactly the given characters.
            using (var writer = new StreamWriter(zip.CreateEntry(name).Open(), Encoding.ASCII))
            {
                writer.Write(text);
            }
        }
    }
}
