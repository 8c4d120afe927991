/*
 * Exercises the ToolBox pieces: registering and looking up application-wide services, the event
 * logger, temporary files, the file cache, filling a waveform gap by linear prediction, and
 * renaming keys in a keyed list. The ApplicationWideServicesCollection definition gathers every
 * class marked with its name into one xUnit collection, so tests that replace process-wide
 * services don't run in parallel with each other. ToolBoxTests re-registers the default services
 * in Dispose, so the standard services one test registers are gone before the next.
 */
using System;
using System.IO;
using System.Linq;
using System.Text;
using ObroRo.CSS.ToolBox;
using ObroRo.CSS.ToolBox.Collections;
using ObroRo.CSS.ToolBox.FileCache;
using ObroRo.CSS.ToolBox.Resources;
using ObroRo.CSS.ToolBox.ServiceLocator;
using ObroRo.CSS.ToolBox.ServiceLocator.Abstract;
using ObroRo.CSS.ToolBox.ServiceLocator.Implementation;
using ObroRo.CSS.ToolBox.SignalProcessing;
using ObroRo.CSS.ToolBox.SignalProcessing.LinearPrediction;
using ObroRo.LifeNetSettings.Abstract;
using Xunit;

namespace ObroRo.Tests
{
    /// <summary>
    /// Tests that register services share the process-wide ApplicationWideServices, so they run one at a time
    /// and leave the default services registered.
    /// </summary>
    [CollectionDefinition("ApplicationWideServices")]
    public class ApplicationWideServicesCollection
    {
    }

    /// <summary>
    /// Joins the shared collection because its tests register and look up services process-wide.
    /// </summary>
    [Collection("ApplicationWideServices")]
    public class ToolBoxTests : IDisposable
    {
        /// <summary>
        /// Derives from IService but is never registered, so looking it up must fail.
        /// </summary>
        private interface IUnregisteredService : IService
        {
        }

        public void Dispose()
        {
            // Restores the defaults that StandardServicesAreRegisteredAndLookedUp replaces.
            new DefaultServices().RegisterAll();
        }

        [Fact]
        public void StandardServicesAreRegisteredAndLookedUp()
        {
            // The CodeStat set registers the name, product info and configuration services
            // together; the product name must match the configuration's feature info.
            new StandardCodeStatServices("Case Review", "Reviews cases", ApplicationContext.CodeStat).RegisterAll();

            Assert.Equal("Case Review", ApplicationWideServices.Lookup<IApplicationNameService>().ApplicationName);
            var productInfo = ApplicationWideServices.Lookup<IProductInfoService>();
            Assert.Equal(LocalizableStrings.PartNumberCodeStat, productInfo.PartNumber);
            Assert.Equal("Reviews cases", productInfo.ApplicationDescription);
            var configuration = ApplicationWideServices.Lookup<IConfigurationService>().Configuration;
            Assert.Equal(ApplicationContext.CodeStat, configuration.AppContext);
            Assert.Equal(configuration.FeatureSpecificSettings.FeatureInfo.ProductName, productInfo.ProductName);

            // Registering the SDK set afterwards replaces the earlier registrations, so each
            // lookup returns the SDK values.
            new StandardSdkServices("SDK client", "Uses the SDK").RegisterAll();

            Assert.Equal("SDK client", ApplicationWideServices.Lookup<IApplicationNameService>().ApplicationName);
            Assert.Equal(LocalizableStrings.PartNumberSdk, ApplicationWideServices.Lookup<IProductInfoService>().PartNumber);
            Assert.Equal(ApplicationContext.Sdk, ApplicationWideServices.Lookup<IConfigurationService>().Configuration.AppContext);
            // One object is registered for both the name and the temp-file interfaces, which
            // Assert.Same checks.
            Assert.Same(ApplicationWideServices.Lookup<IApplicationNameService>(), ApplicationWideServices.Lookup<ITempFileService>());
        }

        [Fact]
        public void LookupOfAnUnregisteredServiceThrows()
        {
            var error = Assert.Throws<ServiceIsNotRegisteredException>(() => ApplicationWideServices.Lookup<IUnregisteredService>());
            // The message names the missing service type.
            Assert.Contains(typeof(IUnregisteredService).Name, error.Message);
        }

        [Fact]
        public void LoggedEntriesAreListedBack()
        {
            // A GUID in the name keeps entries from earlier runs out of the listing.
            var appName = "ToolBoxTests " + Guid.NewGuid().ToString("N");
            using (var logger = new AppEventLogger(appName))
            {
                logger.LogInfo("Case imported");
                logger.LogWarning("Disk nearly full", LogCategory.Audit);
                logger.LogError(new InvalidOperationException("Import failed"));
            }

            // The name is looked up upper-cased, yet the entries carry the original name, so the
            // lookup ignores case.
            var entries = AppEventLogger.List(appName.ToUpperInvariant()).ToList();

            // Entries come back in the order they were logged.
            Assert.Equal(new[] { LogLevel.Information, LogLevel.Warning, LogLevel.Error }, entries.Select(e => e.Level).ToArray());
            Assert.All(entries, e => Assert.Equal(appName, e.ApplicationName));
            Assert.Equal("Case imported", entries[0].Message);
            Assert.Equal(LocalizableStrings.LogCategoryAudit, entries[1].Category);
            // An exception is logged as its message, a new line, then text that includes the
            // exception's full type name.
            Assert.StartsWith("Import failed" + Environment.NewLine, entries[2].Message);
            Assert.Contains(typeof(InvalidOperationException).FullName, entries[2].Message);
            // An application that never logged lists nothing.
            Assert.Empty(AppEventLogger.List("another application " + Guid.NewGuid()));
        }

        [Fact]
        public void TempFilesLandInTheTempFolderAndCleanupRemovesThem()
        {
            var tempFileService = ApplicationWideServices.Lookup<ITempFileService>();
            var manager = tempFileService.TempFileManager;
            // The random file name lies in the temp folder; the test creates the file itself.
            var file = manager.GetRandomFileName();
            File.WriteAllText(file, "waveform");
            var folder = manager.CreateRandomSubdirectory();
            var source = Path.Combine(folder.FullName, "case.xml");
            File.WriteAllText(source, "<case/>");
            // The copy keeps the file name but lands at another path.
            var copy = manager.CopyToTempStorage(source, false);

            Assert.StartsWith(Path.GetFullPath(Path.GetTempPath()), Path.GetFullPath(file));
            Assert.Equal("case.xml", copy.Name);
            Assert.NotEqual(source, copy.FullName);
            Assert.Equal("<case/>", File.ReadAllText(copy.FullName));

            // Cleanup with true removes the loose file, the copy and the created subdirectory.
            tempFileService.CleanupStorage(true);

            Assert.False(File.Exists(file));
            Assert.False(File.Exists(copy.FullName));
            Assert.False(Directory.Exists(folder.FullName));
        }

        [Fact]
        public void FileCacheKeepsAFileAndHandsOutReferencesToIt()
        {
            // The cache is disposed at the end of the using block, after both references are done
            // with.
            using (var cache = new FileCacheManager())
            {
                var writes = 0;
                Action<Stream> writer = stream =>
                {
                    writes++;
                    var bytes = Encoding.ASCII.GetBytes("episode");
                    stream.Write(bytes, 0, bytes.Length);
                };

                var first = cache.GetFile("episode.pdo", writer);
                // Only the case differs, so the name resolves to the same cached file and the
                // writer runs once.
                var second = cache.GetFile("EPISODE.pdo", writer);

                Assert.Equal(1, writes);
                Assert.Equal(first.File.FullName, second.File.FullName);
                Assert.Equal("episode", File.ReadAllText(first.File.FullName));
                Assert.StartsWith(Path.GetFullPath(Path.GetTempPath()), first.File.FullName);

                ((IDisposable)first).Dispose();
                // The disposed reference refuses to give its File, while the other reference still
                // keeps the file.
                Assert.Throws<ObjectDisposedException>(() => first.File);
                Assert.True(second.File.Exists);
                second.Release();
            }
        }

        [Fact]
        public void FileCacheRemovesAnObsoleteFileAndKeepsAnUnusedOneWhileWithinItsLimits()
        {
            // A 50 ms forced cleanup timeout makes cleanup run quickly; the unused file is
            // expected to stay, so these settings keep the cache within its limits.
            var settings = new CacheSettings { DesiredFreeDiskSpace = 1, ForcedCleanupTimeout = TimeSpan.FromMilliseconds(50) };
            using (var cache = new FileCacheManager(settings))
            {
                Action<Stream> writer = stream => stream.WriteByte(1);
                var live = cache.GetFile("live.pdo", writer);
                var liveFile = live.File.FullName;
                // Released without being marked obsolete, so it stays as an unused file.
                live.Release();
                var obsolete = cache.GetFile("obsolete.pdo", writer);
                var obsoleteFile = obsolete.File.FullName;
                // MarkAbsolete flags the file to be removed once its last reference is released.
                obsolete.MarkAbsolete();
                obsolete.Release();

                // Polls up to 200 times at 50 ms, about 10 s, for the background removal.
                for (var wait = 0; wait < 200 && File.Exists(obsoleteFile); wait++)
                {
                    System.Threading.Thread.Sleep(50);
                }
                // Another half second gives cleanup time to remove the live file if it were going
                // to, before checking that it survived.
                System.Threading.Thread.Sleep(500);

                Assert.False(File.Exists(obsoleteFile), "obsolete file");
                Assert.True(File.Exists(liveFile), "unused file within the limits");
            }
        }

        [Fact]
        public void GapInASineWaveIsFilledCloseToTheOriginal()
        {
            // A sine with a period of 40 samples and an amplitude of 1000, with 15 samples cut out
            // from index 300.
            const int period = 40, gapStart = 300, gapLength = 15, total = 600;
            var wave = Enumerable.Range(0, total).Select(i => 1000 * Math.Sin(2 * Math.PI * i / period)).ToArray();
            var left = wave.Take(gapStart).ToArray();
            var right = wave.Skip(gapStart + gapLength).ToArray();
            // Burg's resolver takes 20 and 80 as given; the straight-line resolver handles input
            // too short for the model, as the next test shows.
            var predictor = new LinearPredictor(new BurgsResolver(20, 80, new StraightLineResolver()), new CrossFadingCombiner(1.5));

            var result = predictor.Interpolate(left, right, gapLength);

            // The result holds left, the filled gap and right: 300 + 15 + 285 = 600.
            Assert.Equal(total, result.Length);
            for (var i = gapStart; i < gapStart + gapLength; i++)
            {
                // Within 10 of the original on an amplitude of 1000, or 1% of full scale.
                Assert.InRange(result[i], wave[i] - 10, wave[i] + 10);
            }
            // The left side passes through unchanged.
            Assert.Equal(left, result.Take(gapStart));
        }

        [Fact]
        public void ShortWaveformsAreExtendedAsStraightLines()
        {
            var predictor = new LinearPredictor(new BurgsResolver(20, 80, new StraightLineResolver()), new CrossFadingCombiner(1.5));

            // A left side of 5, a right side of 3 and a gap of 4 make 12 samples.
            var result = predictor.Interpolate(new[] { 1.0, 2, 3, 4, 5 }, new[] { 9.0, 9, 9 }, 4);

            // Too short for the model, so each side repeats its edge sample and the gap fades from 5 to 9.
            Assert.Equal(12, result.Length);
            Assert.Equal(new[] { 1.0, 2, 3, 4, 5, 5 }, result.Take(6));
            Assert.Equal(new[] { 9.0, 9, 9, 9 }, result.Skip(8));
            // The gap rises strictly from the left edge value towards the right one.
            Assert.True(result[5] < result[6] && result[6] < result[7] && result[7] < result[8]);
        }

        [Fact]
        public void AKeyedItemRenamedToATakenKeyIsRefusedAndKept()
        {
            // Each string is its own key.
            var list = new KeyedList<string, string>(item => item) { "red", "blue" };

            // Renaming red to blue, a key already taken, throws ArgumentException.
            Assert.Throws<ArgumentException>(() => list.UpdateItemKey("red", "blue", "red"));

            // The failed rename leaves both items under their old keys.
            Assert.Equal(2, list.Count);
            Assert.Equal("red", list["red"]);
            Assert.Equal("blue", list["blue"]);
        }
    }
}
