/*
 * Writes and reads theme files in the temp folder, each test instance on a unique path that
 * Dispose deletes. The round-trip tests build a theme with the shell's commands, save it with
 * TestSupport.Save and reopen it in a new shell with TestSupport.Open, so only what passed through
 * the file is compared. The file is a zip archive with a theme.xml entry, which two tests build or
 * read directly with SharpZipLib. One test runs loading on a real BackgroundWorker to see how a
 * failed open is reported, and one reads parsed XML to see how equal lung sounds are linked.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml.Linq;
using ICSharpCode.SharpZipLib.Zip;
using VS2ThemeEditor.Model;
using Xunit;

namespace VS2ThemeEditor.Tests
{
    public class ThemeFileTests : IDisposable
    {
        private readonly string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".thm");

        public void Dispose()
        {
            // xUnit makes a new instance for each test and disposes it afterwards. File.Delete
            // does not throw when a test never created the file.
            File.Delete(path);
        }

        [Fact]
        public void SavedThemeOpensWithTheSameValuesAndSounds()
        {
            var shell = TestSupport.ShellWith(20);
            var theme = shell.CurrentTheme;
            shell.AddState();
            shell.AddState();
            var first = theme.WaitingStates[0];
            first.BPSystolic = 120;
            first.BPDiastolic = 80;
            first.HR = 72;
            first.etCO2 = 35;
            first.etCO2Waveform = "IN3EX2";
            first.LeftLungSound = "Wheezes";
            first.RightLungSound = "Normal";
            first.LeftLungSoundVolume = 60;
            first.TheECG = new ECG { Rhythm = "AV2Type1", AVBlockRatio = 2, Extrasystole = 3, ExtrasystoleFrequency = 20, PEA = false };
            var second = theme.WaitingStates[1];
            second.Temperature = 385;
            // AddState gave the first state AllNormal true and the second null, so the second is
            // set false and both values are checked after reopening.
            second.AllNormal = false;
            second.VocalSound = "Moaning";
            second.VocalSoundRepeat = true;
            shell.AddEvent();
            theme.ActiveEventGroup.Icon = 7;
            theme.ActiveEventGroup.Events[0].Name = "Gave oxygen";
            theme.FavoriteEvents.Name = "Quick";
            // AddFavorite adds one default event, which comes back named Event name.
            shell.AddFavorite();
            // The sound bytes include 0 and 255, and the reopened stream must match them byte for
            // byte.
            var bytes = new byte[] { 1, 0, 255, 7, 42 };
            theme.Sounds.Add(new Sound { Name = "cough", FileName = "cough.raw", Stream = new MemoryStream(bytes) });

            TestSupport.Save(shell, path);
            var opened = TestSupport.Open(new ShellViewModel(), path);

            Assert.Equal("Ward", opened.Name);
            Assert.Equal(20, opened.SimulatorType);
            Assert.Equal(new[] { "State name", "State name (1)" }, opened.WaitingStates.Select(s => s.Name));
            var a = opened.WaitingStates[0];
            Assert.Equal(new int?[] { 120, 80, 72 }, new[] { a.BPSystolic, a.BPDiastolic, a.HR });
            Assert.Equal(35, a.etCO2);
            Assert.Equal("IN3EX2", a.etCO2Waveform);
            Assert.Equal(true, a.AllNormal);
            Assert.Equal("Wheezes", a.LeftLungSound);
            Assert.Equal(60, a.LeftLungSoundVolume);
            // The left and right lung sounds differ, so reading leaves them unlinked, unlike the
            // last test, where all four sides match.
            Assert.False(a.SoundsLinked);
            Assert.Equal("AV2Type1", a.TheECG.Rhythm);
            Assert.Equal(new int?[] { 2, 3, 20 }, new[] { a.TheECG.AVBlockRatio, a.TheECG.Extrasystole, a.TheECG.ExtrasystoleFrequency });
            Assert.Equal(false, a.TheECG.PEA);
            var b = opened.WaitingStates[1];
            // The second state never had an ECG and still has none after reading.
            Assert.Null(b.TheECG);
            Assert.Equal(false, b.AllNormal);
            Assert.Equal(385, b.Temperature);
            Assert.Equal("Moaning", b.VocalSound);
            Assert.Equal(true, b.VocalSoundRepeat);
            var group = Assert.Single(opened.EventGroups);
            Assert.Equal(new object[] { "Category name", 7, "Gave oxygen" }, new object[] { group.Name, group.Icon, group.Events.Single().Name });
            Assert.Equal("Quick", opened.FavoriteEvents.Name);
            Assert.Equal("Event name", opened.FavoriteEvents.Events.Single().Name);
            var sound = Assert.Single(opened.Sounds);
            Assert.Equal(new[] { "cough", "cough.raw" }, new[] { sound.Name, sound.FileName });
            Assert.Equal(bytes, sound.Stream.ToArray());
        }

        [Fact]
        public void ArchiveWithoutThemeXmlShowsTheErrorInTheBusyOverlay()
        {
            // The archive holds a sound entry and no theme.xml. Disposing the zip stream finishes
            // the archive and closes the file before it is read.
            using (var zip = new ZipOutputStream(File.Create(path)))
            {
                zip.PutNextEntry(new ZipEntry("cough.raw"));
                zip.Write(new byte[] { 1, 2 }, 0, 2);
            }
            var shell = new ShellViewModel();
            var worker = new BackgroundWorker();
            worker.DoWork += (s, e) => TestSupport.Call(shell, "LoadThemeFromDisk", s, e);
            worker.RunWorkerCompleted += (s, e) => TestSupport.Call(shell, "ThemeLoaded", s, e);
            var done = new ManualResetEventSlim();
            // This handler is added after the ThemeLoaded one, and handlers run in the order
            // added, so done is set only after ThemeLoaded has finished.
            worker.RunWorkerCompleted += (s, e) => done.Set();

            // The file stream becomes the worker's argument. An exception thrown in
            // LoadThemeFromDisk is caught by the worker and handed to the completed handlers as
            // the error.
            worker.RunWorkerAsync(File.OpenRead(path));

            // Up to ten seconds are allowed; a timeout fails the test instead of hanging it.
            Assert.True(done.Wait(10000));
            // ThemeLoaded reports the failure in BusyMessage, and no theme is set.
            Assert.StartsWith("\n\nCouldn't open file because:", shell.BusyMessage);
            Assert.Null(shell.CurrentTheme);
        }

        [Fact]
        public void TongueFallbackIsStoredAndShownAgainOnOpening()
        {
            var shell = TestSupport.ShellWith(20);
            var shown = new int?[] { 4, 5, 6 };
            foreach (var value in shown)
            {
                shell.AddState();
                // Each AddState makes the new state active, so each value goes to its own state.
                shell.CurrentTheme.ActiveWaitingState.AirwayObstruction = value;
            }

            // Converting for storage turns the shown 4, 5 and 6 into stored 0, 3 and 6, with
            // TongueFallback false, false and true. The saved XML is checked against these.
            shell.CurrentTheme.convertTongueFallbackToStoring();
            TestSupport.Save(shell, path);

            XDocument xml;
            using (var zip = new ZipFile(path))
                xml = XDocument.Load(zip.GetInputStream(zip.GetEntry("theme.xml")));
            // Reads a parameter's value by its name. Single fails the test if the parameter is
            // missing or repeated.
            string Stored(XElement state, string name) => state.Descendants("Parameter").Single(p => p.Element("name").Value == name).Element("value").Value;
            var states = xml.Descendants("State").ToList();
            Assert.Equal(new[] { "0", "3", "6" }, states.Select(s => Stored(s, "AirwayBlockage")));
            Assert.Equal(new[] { "false", "false", "true" }, states.Select(s => Stored(s, "TongueFallback")));

            // Opening converts back to the shown values and keeps the flags.
            var opened = TestSupport.Open(new ShellViewModel(), path);
            Assert.Equal(shown, opened.WaitingStates.Select(s => s.AirwayObstruction));
            Assert.Equal(new bool?[] { false, false, true }, opened.WaitingStates.Select(s => s.TongueFallback));

            // Where the simulator has its own tongue fallback page, the flag is kept as it is.
            shell = TestSupport.ShellWith(32);
            shell.AddState();
            shell.CurrentTheme.ActiveWaitingState.TongueFallback = true;
            // File.Create in Save overwrites the earlier file at the same path.
            TestSupport.Save(shell, path);
            Assert.Equal(true, TestSupport.Open(new ShellViewModel(), path).WaitingStates.Single().TongueFallback);
        }

        [Fact]
        public void ReadingLinksLungSoundsThatAreTheSameEverywhere()
        {
            string Parameter(string name, object value) => "<Parameter><name>" + name + "</name><value>" + value + "</value></Parameter>";
            var sides = new[] { "Left", "Right", "LeftPosterior", "RightPosterior" };
            // All four sides get Stridor at volume 40, on simulator 32.
            var doc = XDocument.Parse("<Theme name=\"T\" simulator=\"32\"><WaitingStates><State name=\"S\">"
                + string.Concat(sides.Select(side => Parameter("LungSound" + side, "Stridor")))
                + string.Concat(sides.Select(side => Parameter("LungSoundVolume" + side, 40)))
                + "</State></WaitingStates></Theme>");

            var state = TestSupport.Read(new ShellViewModel(), doc).WaitingStates.Single();

            // With all four sides equal, reading sets SoundsLinked plus the linked sound and
            // volume, and leaves the per-side values null.
            Assert.True(state.SoundsLinked);
            Assert.Equal("Stridor", state.LinkedLungSound);
            Assert.Equal(40, state.LinkedLungSoundVolume);
            Assert.Null(state.LeftLungSound);
            Assert.Null(state.RightLungSoundVolumePosterior);
        }
    }
}
