/*
 * Acts as the main Caliburn.Micro view model, exported to MEF as IShell, holding the open theme,
 * the open state of three menus and a busy overlay with its message and wait cursor. Themes are
 * .thm zip archives that are read and written on BackgroundWorker threads. Opening starts from the
 * command line or OpenTheme, runs LoadThemeFromDisk on the worker, then ThemeLoaded installs the
 * result as CurrentTheme. Saving runs SaveTheme, then SaveThemeToDisk, then ThemeSaved, which
 * closes the output file. IsBusy is set when work starts and cleared by CancelBusy, while a
 * failure leaves it set so its message stays on screen.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Windows;
using System.Windows.Input;
using System.Threading;
using Microsoft.Win32;
using VS2ThemeEditor.Model;
using Caliburn.Micro;
using System.ComponentModel.Composition;
using System.ComponentModel;
using ICSharpCode.SharpZipLib.Zip;
using System.Xml.Linq;
using System.Linq;
using System.Dynamic;

namespace VS2ThemeEditor
{
    [Export(typeof(IShell))]
    public partial class ShellViewModel : Screen
    {
        private Thread _soundThread;
        private object _soundPlayLock = new object ();
        private Theme _currentTheme;
        private State _activeWaitingState;
        private bool _heartMenuOpen;
		private bool _lungMenuOpen;
		private bool _miscMenuOpen;
        private string _busyMessage;
        private bool _isBusy = false;
        private bool _canEditState = false;
        private double _parameterSize;
        private double _parameterSizeSmall;
        private double _stateWidth;
        private double _eventWidth;
        private double _soundWidth;
        private bool _canAddState = false;

        public ShellViewModel()
        {
            // Open theme from file association
            string[] args = Environment.GetCommandLineArgs();
            // GetCommandLineArgs puts the program path at index 0, so args[1] is the first real
            // argument; the ".thm" test is case-sensitive, so "A.THM" is not opened here.
            if(args.Length>1 && args[1].EndsWith(".thm") && File.Exists(args[1])) {
                BusyMessage = "Opening theme...";
                IsBusy = true;
                var bw = new BackgroundWorker();
                bw.WorkerReportsProgress = false;
                bw.WorkerSupportsCancellation = false;
                bw.DoWork += LoadThemeFromDisk;
                bw.RunWorkerCompleted += ThemeLoaded;
                try {
                    // File.OpenRead runs on this thread, so a missing or locked file throws into
                    // the catch below, where IsBusy stays true and the overlay shows the error
                    // until CancelBusy runs.
                    bw.RunWorkerAsync(File.OpenRead(args[1]));
                } catch(Exception ex) {
                    BusyMessage = "\n\nCouldn't open file because:\n" + ex.Message;
                }
            }
        }

        public bool ShowBeta {
            get { return true; }
        }

        public List<int> AvailableSimulators {
            get {
                // Each read builds a new list, so changes made to one returned list never show up
                // in later reads.
                return new List<int>() { 9,7,4,2,6,5,150,8,14,16,50,23,20,100,21,32,101,30,3};
            }
        }

        public Theme CurrentTheme {
            get {
                return _currentTheme;
            }
            set {
                _currentTheme = value;
                // The Can* guards and ShouldShowSimulatorCue depend on whether a theme is loaded,
                // so each is re-raised here; without this, bound buttons would keep their old
                // enabled state after a load or a new theme.
                NotifyOfPropertyChange(() => CurrentTheme);
                NotifyOfPropertyChange(() => CanAddState);
                NotifyOfPropertyChange(() => CanSelectSimulator);
                NotifyOfPropertyChange(() => CanAddEventGroup);
                NotifyOfPropertyChange(() => CanAddEvent);
                NotifyOfPropertyChange(() => CanAddFavorite);
                NotifyOfPropertyChange(() => CanSaveTheme);
                NotifyOfPropertyChange(() => ShouldShowSimulatorCue);
            }
        }

		public State ActiveWaitingState {
			get {
				return _activeWaitingState;
			}
			set {
				_activeWaitingState = value;
				NotifyOfPropertyChange(() => ActiveWaitingState);
			}
		}

		/// <summary>
		///     Gets the available vocal sounds.
		/// </summary>
		public List<string> AvailableVocalSounds {
			get {
                // Returns null with no theme, the theme's own sound names when it has any, and
                // otherwise the default list from FeatureManager.
                if(CurrentTheme == null) return null;
                if (CurrentTheme.Sounds.Count > 0) {
                    List<String> sounds = new List<string>();
                    foreach (Sound s in CurrentTheme.Sounds) {
                        sounds.Add(s.Name);
                    }
                    return sounds;
                }
                else {
                    return FeatureManager.Instance.VocalSounds;
                }
			}
		}

		public bool HeartMenuOpen {
			get {
				return _heartMenuOpen;
			}
			set {
                // Opening one menu closes all three first, so at most one is open at a time.
                // CloseAllMenus only assigns false, which skips this branch, so the two methods
                // never recurse into each other.
                if (value) CloseAllMenus();
                _heartMenuOpen = value;
                NotifyOfPropertyChange(() => HeartMenuOpen);
            }
		}

        public bool LungMenuOpen {
            get {
                return _lungMenuOpen;
            }
            set {
                if (value) CloseAllMenus();
                _lungMenuOpen = value;
                NotifyOfPropertyChange(() => LungMenuOpen);
            }
        }

		public bool MiscMenuOpen {
			get {
				return _miscMenuOpen;
			}
			set {
                if (value) CloseAllMenus();
                _miscMenuOpen = value;
				NotifyOfPropertyChange(() => MiscMenuOpen);
            }
		}

        public string BusyMessage {
            get {
                return _busyMessage;
            }
            set {
                _busyMessage = value;
                NotifyOfPropertyChange(() => BusyMessage);
            }
        }

        public bool IsBusy {
            get {
                return _isBusy;
            }
            set {
                _isBusy = value;
                NotifyOfPropertyChange(() => IsBusy);
                // Mouse.OverrideCursor gives the whole application the wait cursor while busy, and
                // null hands cursor choice back to the individual controls.
                if(_isBusy) {
                    Mouse.OverrideCursor = Cursors.Wait;
                } else
                {
                    Mouse.OverrideCursor = null;
                }
            }
        }

		public void CloseAllMenus() {
            HeartMenuOpen = false;
			LungMenuOpen = false;
			MiscMenuOpen = false;
		}

        public void CancelBusy() {
            IsBusy = false;
            BusyMessage = "";
        }

        public void OpenTheme()
        {
            OpenFileDialog dialog = new OpenFileDialog();
            dialog.Filter = "SimPad Theme files|*.thm";
            bool? res = dialog.ShowDialog();
            if(res.GetValueOrDefault()) {
                BusyMessage = "Opening theme...";
                IsBusy = true;
                var bw = new BackgroundWorker();
                bw.WorkerReportsProgress = false;
                bw.WorkerSupportsCancellation = false;
                bw.DoWork += LoadThemeFromDisk;
                bw.RunWorkerCompleted += ThemeLoaded;
                try {
                    bw.RunWorkerAsync(File.OpenRead(dialog.FileName));
                } catch(Exception ex) {
                    BusyMessage = "\n\nCouldn't open file because:\n" + ex.Message;
                }
            }
        }

        /// <summary>
        /// Runs on the worker thread. The argument is the FileStream opened by the caller, and the
        /// result is a Theme or an exception that BackgroundWorker passes on to ThemeLoaded.
        /// </summary>
        void LoadThemeFromDisk (object sender, DoWorkEventArgs e) {
            ZipFile file = null;
            FileStream fileStream = (e.Argument as FileStream);

            // allocate 100 MB memory for theme
            var memoryStream = new MemoryStream(100000000);
            // The file is released once copied, so a theme that then fails to load leaves it free.
            using (fileStream) fileStream.CopyTo(memoryStream);

            // The file is copied into a MemoryStream first so ZipFile gets a seekable stream. The
            // 100,000,000-byte capacity is only a starting size, and the stream grows if the file
            // is larger.
            file = new ZipFile(memoryStream);

            Theme theme = null;
            // When several entries end in .xml, the last one read wins. With none, theme stays null,
            // the sound loop throws, and BackgroundWorker passes that exception to ThemeLoaded as
            // e.Error.
            foreach (ZipEntry entry in file)
            {
                Stream entryStream = file.GetInputStream(entry);

                if (entry.Name.EndsWith(".xml"))
                {
                    ThemeFile themeFile = new ThemeFile();
                    themeFile.Name = entry.Name;
                    themeFile.Document = XDocument.Load(entryStream);
                    theme = ReadThemeFromDocument(themeFile.Document);
                }
            }

            // A sound is matched to the archive entry named by its FileName. When there is no such
            // entry, its Stream is left as it was.
            foreach(Sound s in theme.Sounds) {
                var entry = file.GetEntry(s.FileName);
                if (entry != null) {
                    var stream = file.GetInputStream(entry);
                    // Rewinding before the copy makes the data start at offset 0, and rewinding
                    // after it lets later readers play it from the start.
                    s.Stream.Position = 0;
                    stream.CopyTo(s.Stream);
                    s.Stream.Position = 0;
                }
            }

            e.Result = theme;

            if(file != null) {
                // With IsStreamOwner set, Close also closes the MemoryStream that holds the copied
                // file.
                file.IsStreamOwner = true;
                file.Close();
            }
        }

        void ThemeLoaded (object sender, RunWorkerCompletedEventArgs e) {
            // On error the method returns before CancelBusy, so the overlay stays up showing the
            // message.
            if (e.Error != null) {
                BusyMessage = "\n\nCouldn't open file because:\n" + e.Error.Message;
                return;
            }
            if (e.Result != null) {
                CurrentTheme = e.Result as Theme;
                // After a load the first event group and the first waiting state are selected.
                // ActiveStateChanged runs only when a waiting state exists, while
                // SimulatorTypeChanged runs for every loaded theme.
                if (CurrentTheme.EventGroups.Count > 0) CurrentTheme.ActiveEventGroup = CurrentTheme.EventGroups[0];
                if (CurrentTheme.WaitingStates.Count > 0) {
                    CurrentTheme.ActiveWaitingState = CurrentTheme.WaitingStates[0];
                    ActiveStateChanged();
                }
                SimulatorTypeChanged();
            }
            CancelBusy();
        }

        public bool CanSaveTheme {
            get {
                return CurrentTheme != null;
            }
        }

        public void SaveTheme()
        {
            // This runs before the dialog, so the theme is converted even when the user then
            // cancels the save.
            CurrentTheme.convertTongueFallbackToStoring();

            SaveFileDialog dialog = new SaveFileDialog();
            dialog.Filter = "SimPad Theme files|*.thm";
            bool? res = dialog.ShowDialog();
            if (res.GetValueOrDefault())
            {
                BusyMessage = "Saving theme...";
                IsBusy = true;
                var bw = new BackgroundWorker();
                bw.WorkerReportsProgress = false;
                bw.WorkerSupportsCancellation = false;
                bw.DoWork += SaveThemeToDisk;
                bw.RunWorkerCompleted += ThemeSaved;
                try {
                    // OpenFile creates or truncates the chosen file here on the UI thread, so an
                    // access error lands in the catch below rather than on the worker.
                    Stream stream = dialog.OpenFile();
                    // On a failed save ThemeSaved can't reach the stream, so it is closed here.
                    bw.RunWorkerCompleted += (o, done) => { if (done.Error != null) stream.Close(); };
                    // RunWorkerAsync takes a single argument, so the stream, the XML entry name
                    // and the theme are bundled into one ExpandoObject that SaveThemeToDisk reads
                    // back dynamically.
                    dynamic data = new ExpandoObject();
                    data.Stream = stream;
                    data.FileName = "theme.xml";
                    data.Theme = CurrentTheme;
                    bw.RunWorkerAsync(data);
                } catch (Exception ex) {
                    BusyMessage = "\n\nCouldn't save file because:\n" + ex.Message;
                }
            }
        }

        void SaveThemeToDisk (object sender, DoWorkEventArgs e) {
            dynamic data = (e.Argument as ExpandoObject);
            Stream stream = data.Stream;
            string name = data.FileName;
            Theme theme = data.Theme;

            // IsStreamOwner is false so Finish leaves stream open; ThemeSaved closes it on the UI
            // thread.
            ZipOutputStream zip = new ZipOutputStream(stream);
            // Level 9 is the strongest compression. With Zip64 off, the archive keeps the classic
            // zip format and its 4 GB size limits.
            zip.SetLevel(9);

            zip.UseZip64 = ICSharpCode.SharpZipLib.Zip.UseZip64.Off;
            zip.IsStreamOwner = false;

            // The XML is serialized into memory first so its length is known and can be put into
            // entry.Size before PutNextEntry.
            var docStream = new MemoryStream();
            var entry = new ZipEntry(ZipEntry.CleanName(name));
            entry.DateTime = DateTime.Now;
            ConstructXML(theme).Save(docStream);
            entry.Size = docStream.Length;
            zip.PutNextEntry(entry);
            // Save leaves the position at the end, so it is rewound before the copy or the entry
            // would be written empty.
            docStream.Position = 0;
            docStream.CopyTo(zip);
            docStream.Close();

            // add sounds
            foreach(Sound s in theme.Sounds) {
                // Each sound is stored under its FileName, which is the name LoadThemeFromDisk
                // later passes to GetEntry, so a saved theme reopens with its sounds.
                ZipEntry soundEntry = new ZipEntry(ZipEntry.CleanName(s.FileName));
                soundEntry.DateTime = DateTime.Now;
                soundEntry.Size = s.Stream.Length;
                zip.PutNextEntry(soundEntry);
                s.Stream.Position = 0;
                s.Stream.CopyTo(zip);
                s.Stream.Position = 0;
            }

            // Finish writes the zip central directory, and without it the file could not be read
            // back as an archive.
            zip.Finish();

            // The still-open stream is handed back so ThemeSaved can close it on the UI thread,
            // which flushes the file.
            e.Result = stream;
        }

        void ThemeSaved (object sender, RunWorkerCompletedEventArgs e) {
            if (e.Error != null) {
                BusyMessage = "\n\nCouldn't save file because:\n" + e.Error.Message;
                return;
            }
            // Only a successful save reaches this point, so the stream is closed here only on
            // success.
            if(e.Result is Stream) {
                (e.Result as Stream).Close();
            }
            CancelBusy();
        }

        public void NewTheme() {
            // Confirmation is asked only when a theme is already loaded, and any answer other than
            // OK leaves the current theme unchanged.
            if(CurrentTheme != null) {
                var res = MessageBox.Show("Creating a new theme will clear the current theme\nAre you sure you want to do this?", "Clear theme", MessageBoxButton.OKCancel);
                if (MessageBoxResult.OK != res) return;
            }

            CurrentTheme = new Theme();
            // Next(100, 999) excludes its upper bound, so the suffix is 100 to 998, giving names
            // such as "Theme name417".
            var rnd = new Random().Next(100, 999);
            CurrentTheme.Name = "Theme name" + rnd.ToString();
            CurrentTheme.FavoriteEvents.Name = "Favorite name";
            CanAddState = false;
            AddState();
            ActiveStateChanged();
        }

		/// <summary>
		/// Unlike CurrentTheme, this is a stored flag that callers set directly, and each change is
		/// announced so the bound edit controls update.
		/// </summary>
		public bool CanEditState {
			get {
				return _canEditState;
			}
			set {
				_canEditState = value;
				NotifyOfPropertyChange(() => CanEditState);
			}
		}

	}
}
