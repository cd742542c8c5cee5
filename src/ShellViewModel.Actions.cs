/*
 * Handles the shell's user actions. It opens modal editors for named groups of fields on the
 * theme's active waiting state, and it tracks the simulator type that decides whether states can
 * be added or edited. It turns window and grid resize events into layout sizes, imports raw sound
 * files and plays them on one background thread, and wraps raw PCM in a WAV header. It also
 * duplicates or deletes items in whichever ListBox holds the clicked element. CurrentTheme is the
 * state that most members read; the sound thread and its lock are used only by PlaySound.
 */
#pragma warning disable 1591

namespace VS2ThemeEditor
{
    using System;
    using System.IO;
    using System.Collections.Generic;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Media;
    using System.Windows.Media.Animation;
    using System.Linq;
    using Microsoft.Win32;
    using VS2ThemeEditor.Model;
    using System.Windows.Threading;
    using System.Text;
    using System.Threading;
    using Caliburn.Micro;
    using System.ComponentModel.Composition;
    using ICSharpCode.SharpZipLib.Zip;
    using NAudio.Wave;

    public partial class ShellViewModel : Screen
    {
        /// <summary>
        /// Maps an editor key to a StateEditViewModel built on CurrentTheme.ActiveWaitingState, a
        /// list of field names to edit and a window title, then shows it modally. Every recognized
        /// key dereferences CurrentTheme, so callers should only enable this while CanEditState is
        /// true.
        /// </summary>
        public void EditState(string param)
        {
            // Menus are closed before the key is checked, so this also happens when the key is
            // unrecognized and no dialog opens.
            CloseAllMenus();
            StateEditViewModel statePage = null;

            // When the simulator type is 32, "LungSound" becomes "LungSoundExtra", so the
            // eleven-field page opens instead of the four-field one. The rewritten key is also the
            // one passed to ShowDialog below.
            if (param == "LungSound" && CurrentTheme.SimulatorType == 32) {
                param = "LungSoundExtra";
            }

            switch (param) {
                case "BP":
                    // The field lists are plain strings, so the compiler does not check them
                    // against the state model's members.
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "BPSystolic", "BPDiastolic" });
                    statePage.DisplayName = "Blood pressure";
                    break;
                case "RR":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "RespirationRate" });
                    statePage.DisplayName = "Respiration rate";
                    break;
                case "HR":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "HR" });
                    statePage.DisplayName = "Heartrate";
                    break;
                case "Temp":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "Temperature", "TPeri","TempLinked"});
                    statePage.DisplayName = "Temperature";
                    break;
                case "SpO2":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "SpO2", "Cyanosis" });
                    statePage.DisplayName = "SpO2";
                    break;
                case "etCO2":
                    statePage = new StateEditViewModel( CurrentTheme.ActiveWaitingState, new List<string>() { "etCO2", "etCO2Waveform" } );
                    statePage.DisplayName = "etCO2";
                    break;
                case "TransitionTime":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "TransitionTime" });
                    statePage.DisplayName = "Transition time";
                    break;
                case "Rhythm":
                    // HR appears here as well as under its own key, so heart rate can be edited
                    // from both the rhythm and heart rate pages.
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "TheECG", "HR" });
                    statePage.DisplayName = "Rhythm";
                    break;
                case "Pacing":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "PacingResponse", "PacingThreshold" });
                    statePage.DisplayName = "Pacing threshold";
                    break;
                case "HeartSound":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "HeartSound","HeartSoundVolume" });
                    statePage.DisplayName = "Heart Sound";
                    break;
                case "Pulse":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "OverridePulse", "PulseCentral", "PulsePeripheral" });
                    statePage.DisplayName = "Pulse override";
                    break;
                case "Korotkoff":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "KorotkoffGap", "KorotkoffVolume" });
                    statePage.DisplayName = "Korotkoff sound";
                    break;
                case "AirwayObstruction":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "AirwayObstruction" });
                    // Only the title varies with the feature set. HasLungInflation is checked
                    // first, then the obstruction config's PartialBlockage, and all three titles
                    // edit the same AirwayObstruction field.
                    statePage.DisplayName = FeatureManager.Instance.HasLungInflation ? "Lung inflation" : FeatureManager.Instance.GetAirwayObstructionConfig().PartialBlockage ? "Airway resistance" : "Airway obstruction";
                    break;
                case "PulmonaryResistance":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "PulmonaryResistance" });
                    statePage.DisplayName = "Pulmonary resistance";
                    break;
                case "LungSound":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "LeftLungSound", "LeftLungSoundVolume", "RightLungSound", "RightLungSoundVolume" });
                    statePage.DisplayName = "Lung sound";
                    break;
                case "LungSoundExtra":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "LeftLungSound", "LeftLungSoundVolume", "RightLungSound", "RightLungSoundVolume", "LeftLungSoundPosterior", "LeftLungSoundVolumePosterior", "RightLungSoundPosterior", "RightLungSoundVolumePosterior", "LinkedLungSound", "LinkedLungSoundVolume", "SoundsLinked" });
                    statePage.DisplayName = "Lung sound";
                    break;
                case "LungSoundPresets":
                    // Covers the eight regions, each with a sound and a volume (sixteen fields),
                    // plus the two presets and the three linked-sound fields. It keeps the same
                    // "Lung sound" title as the other lung pages.
                    statePage = new StateEditViewModel( CurrentTheme.ActiveWaitingState, new List<string>() { "LungSoundLeftAnteriorLower", "LungSoundLeftAnteriorUpper", "LungSoundLeftPosteriorLower", "LungSoundLeftPosteriorUpper", "LungSoundRightAnteriorLower", "LungSoundRightAnteriorUpper", "LungSoundRightPosteriorLower", "LungSoundRightPosteriorUpper", "LungSoundVolumeLeftAnteriorLower", "LungSoundVolumeLeftAnteriorUpper", "LungSoundVolumeLeftPosteriorLower", "LungSoundVolumeLeftPosteriorUpper", "LungSoundVolumeRightAnteriorLower", "LungSoundVolumeRightAnteriorUpper", "LungSoundVolumeRightPosteriorLower", "LungSoundVolumeRightPosteriorUpper", "LungSoundLeftPreset", "LungSoundRightPreset", "LinkedLungSound", "LinkedLungSoundVolume", "SoundsLinked" } );
                    statePage.DisplayName = "Lung sound";
                    break;
                case "ChestRise":
                    statePage = new StateEditViewModel( CurrentTheme.ActiveWaitingState, new List<string>() { "ChestRise" } );
                    // The field is always ChestRise; only the displayed title depends on
                    // HasChestRiseAltName.
                    statePage.DisplayName = FeatureManager.Instance.HasChestRiseAltName ? "Spontaneous effort" : "Chest rise";
                    break;
                case "DifficultAirway":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "Laryngospasm", "PharyngealObstruction" });
                    statePage.DisplayName = "Difficult Airway";
                    break;
                case "LungCompliance":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "LungCompliance" });
                    statePage.DisplayName = "Lung compliance";
                    break;
                case "OpeningBreathsCount":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "OpeningBreathsCount" });
                    statePage.DisplayName = "Lung recruitment";
                    break;
                case "BreathingPattern":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "BreathingPattern" });
                    statePage.DisplayName = "Breathing pattern";
                    break;
                case "SilencePulses":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "SilencePulses" });
                    statePage.DisplayName = "Silence pulses";
                    break;
                case "ExhaleCO2":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "ExhaleCO2" });
                    statePage.DisplayName = "Exhale CO2";
                    break;
                case "BowelSound":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "BowelSound", "BowelSoundVolume", "BowelSoundUpperLeft", "BowelSoundUpperLeftVolume", "BowelSoundUpperRight", "BowelSoundUpperRightVolume", "BowelSoundLowerLeft", "BowelSoundLowerLeftVolume", "BowelSoundLowerRight", "BowelSoundLowerRightVolume" });
                    statePage.DisplayName = "Bowel sound";
                    break;
                case "MuscleTone":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "MuscleTone" });
                    statePage.DisplayName = "Muscle tone";
                    break;
                case "AllNormal":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "AllNormal" });
                    statePage.DisplayName = "All other values are normal";
                    break;
                case "VocalSound":
                    // This is the only case that uses the overload taking AvailableVocalSounds as
                    // an extra argument, ahead of the field list.
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, AvailableVocalSounds, new List<string>() { "VocalSound", "VocalSoundVolume", "VocalSoundRepeat" });
                    statePage.DisplayName = "Vocal sound";
                    break;
                case "TongueEdema":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "TongueEdema" });
                    statePage.DisplayName = "Tongue edema";
                    break;
                case "StomachDistension":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "StomachDistension" });
                    statePage.DisplayName = "Stomach distension";
                    break;
                case "Seizure":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "SeizureOn", "SeizureStrength", "SeizureType", "HeadSeizure", "EyeSeizure" });
                    statePage.DisplayName = "Seizure";
                    break;
                case "Compressor":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "CompressorOn", "CompressorSetting" });
                    statePage.DisplayName = "Compressor";
                    break;
                case "TongueFallback":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "TongueFallback" });
                    statePage.DisplayName = "Tongue fallback";
                    break;
                case "CyanosisThreshold":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "CyanosisThreshold" });
                    statePage.DisplayName = "Cyanosis threshold";
                    break;
                case "Pneumothorax":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "PneumothoraxLeft", "PneumothoraxRight" });
                    statePage.DisplayName = "Pneumothorax";
                    break;
                case "Eyes":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "EyesEyelidStatus", "EyesPupilSizeLeft", "EyesPupilSizeRight", "EyesBlinkRate", "EyesLightSensitivity" });
                    statePage.DisplayName = "Eyes";
                    break;
                case "CapillaryRefill":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "CapillaryRefillTimeEnabled", "CapillaryRefillTimeSternum_Seconds", "CapillaryRefillTimeLeftHand_Seconds" });
                    statePage.DisplayName = "Capillary Refill";
                    break;
                case "Fontanelle":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "Fontanelle" });
                    statePage.DisplayName = "Fontanelle";
                    break;
                case "EnlargedLiver":
                    statePage = new StateEditViewModel(CurrentTheme.ActiveWaitingState, new List<string>() { "EnlargedLiver" });
                    statePage.DisplayName = "Enlarged liver";
                    break;
            }
            // An unrecognized key leaves statePage null, and no dialog opens.
            if (statePage != null) {
                var wm = new CustomWindowManager();
                // The key is passed as the second argument, after any LungSound-to-LungSoundExtra
                // rewrite above.
                wm.ShowDialog(statePage, param);
            }
        }

        /// <summary>
        /// A positive simulator type is pushed into the FeatureManager singleton and enables adding
        /// states. A null theme or a type of zero or below only disables adding, and the feature
        /// manager keeps whatever type it had before.
        /// </summary>
        public void SimulatorTypeChanged(  )
        {
            if (CurrentTheme != null && 0 < CurrentTheme.SimulatorType) {
                FeatureManager.Instance.SimulatorType = CurrentTheme.SimulatorType;
                CanAddState = true;
            }
            else {
                CanAddState = false;
            }

            // Both notifications are raised in every branch, so bindings on the theme and on the
            // simulator cue re-read their values after any type change.
            NotifyOfPropertyChange(() => CurrentTheme);
            NotifyOfPropertyChange(() => ShouldShowSimulatorCue);
        }

        public Boolean ShouldShowSimulatorCue {
            get {
                // True only when a simulator can be chosen and type 0 is still set. CurrentTheme
                // is dereferenced only when CanSelectSimulator is true, because && short-circuits.
                return CanSelectSimulator && CurrentTheme.SimulatorType == 0;
            }
        }

        /// <summary>
        /// CanEditState follows whether EditState has a theme and an active waiting state to open
        /// an editor on.
        /// </summary>
        public void ActiveStateChanged()
        {
            if (CurrentTheme != null && CurrentTheme.ActiveWaitingState != null)
            {
                this.CanEditState = true;
            }
            else
            {
                this.CanEditState = false;
            }
        }

        public void OpenHelp()
        {
            var helpPage = new HelpViewModel();
            // The help window is sized to 80% of the main window, truncated by the int cast. For
            // example, 1600 by 900 gives 1280 by 720.
            helpPage.ScreenWidth = (int)(Application.Current.MainWindow.ActualWidth * 0.8);
            helpPage.ScreenHeight = (int)(Application.Current.MainWindow.ActualHeight * 0.8);
            helpPage.DisplayName = "Help";

            var windowManager = new CustomWindowManager();
            windowManager.ShowDialog(helpPage);
        }

        public void StateDropped(DragEventArgs args)
        {
        }

        /// <summary>
        /// The setter raises a change notification on every assignment, even when the value is
        /// unchanged.
        /// </summary>
        public double ParameterSize {
            get {
                return _parameterSize;
            }
            set {
                _parameterSize = value;
                NotifyOfPropertyChange(() => ParameterSize);
            }
        }
        public double ParameterSizeSmall {
            get {
                return _parameterSizeSmall;
            }
            set {
                _parameterSizeSmall = value;
                NotifyOfPropertyChange( () => ParameterSizeSmall );
            }
        }

        /// <summary>
        /// Each parameter tile is limited by a third of the grid width (a quarter for small tiles)
        /// and half its height. For example, a 900 by 600 grid gives width 300, small width 225 and
        /// height 300, so ParameterSize is 300 and ParameterSizeSmall is 225.
        /// </summary>
        public void StateGridSizeChanged( SizeChangedEventArgs e )
        {
            var width = e.NewSize.Width / 3;
            var smallWidth = e.NewSize.Width / 4;
            var height = e.NewSize.Height / 2;
            this.ParameterSize = Math.Min( width, height );
            this.ParameterSizeSmall = Math.Min( smallWidth, height );
        }
        public double StateWidth {
            get {
                return _stateWidth;
            }
            set {
                _stateWidth = value;
                NotifyOfPropertyChange( () => StateWidth );
            }
        }
        public double EventWidth {
            get {
                return _eventWidth;
            }
            set {
                _eventWidth = value;
                NotifyOfPropertyChange( () => EventWidth );
            }
        }
        public double SoundWidth {
            get {
                return _soundWidth;
            }
            set {
                _soundWidth = value;
                NotifyOfPropertyChange( () => SoundWidth );
            }
        }

        /// <summary>
        /// Splits the window width into three columns. For example, a width of 1000 is raised to
        /// the 1270 minimum, then 34 is subtracted to give 1236. The sound column takes a fixed
        /// 260, leaving 976. Events get 42.5% of that, 414.8, and states get the remaining 561.2.
        /// </summary>
        public void WindowSizeChanged( SizeChangedEventArgs e )
        {
            var width = Math.Max( 1270, e.NewSize.Width );
            width = width - 34;
            this.SoundWidth = 260;
            width = width - this.SoundWidth;
            this.EventWidth = width * 0.425;
            width = width - this.EventWidth;
            this.StateWidth = width;
        }

        /// <summary>
        /// Imports one .raw file as a Sound and adds it to the current theme. Cancelling the dialog
        /// makes ShowDialog return false, so nothing is added.
        /// </summary>
        public void SelectSound()
        {
            OpenFileDialog dlg = new OpenFileDialog();

            dlg.Filter = "RAW sound files|*.raw";

            if (dlg.ShowDialog().Value)
            {
                var stream = File.OpenRead(dlg.FileName);
                Sound sound = new Sound();
                sound.FileName = Path.GetFileName(dlg.FileName);
                sound.Name = Path.GetFileNameWithoutExtension(dlg.FileName);
                // The whole file is copied into the sound's own stream, so the file can be closed
                // right after and the sound no longer depends on it.
                stream.CopyTo(sound.Stream);
                stream.Close();
                // The stream is rewound after the copy so that later readers start at the first
                // byte.
                sound.Stream.Position = 0;

                this.CurrentTheme.Sounds.Add(sound);
            }
        }

    

        /// <summary>
        /// Only one sound plays at a time. Under _soundPlayLock, any previous playback thread is
        /// aborted before a new one is started, so a new sound cuts off the current one. Any error,
        /// in the thread or while setting it up, is swallowed and no sound plays.
        /// </summary>
        public void PlaySound(Sound sound)
        {
            try {
                // The lock serializes swapping _soundThread, so two quick calls cannot both start
                // a thread that outlives the field.
                lock (_soundPlayLock) {
                    if (_soundThread != null) {
                        _soundThread.Abort();
                        _soundThread = null;
                    }

                    // Playback runs off the calling thread, and this thread blocks until the sound
                    // ends or the thread is aborted.
                    _soundThread = new Thread(() => {
                        try {
                            // The model may have seeked to a position for reading 
                            // So lets get the sound to palyback from the beginning
                            try { sound.Stream.Seek(0, SeekOrigin.Begin); }
                            catch (Exception) { }

                            // The raw bytes are read as 16 kHz mono. NAudio's WaveFormat(rate,
                            // channels) constructor uses 16-bit samples, matching the header that
                            // AddWaveHeaderToRawStream writes.
                            using (var rs = new RawSourceWaveStream(sound.Stream, new WaveFormat(16000, 1))) {
                                using (var wo = new WaveOutEvent()) {
                                    wo.Init(rs);
                                    wo.Play();
                                    // The state is polled once a second, so the thread can stay
                                    // alive up to a second after the sound ends, until it exits or
                                    // the next PlaySound aborts it.
                                    while (wo.PlaybackState == PlaybackState.Playing) {
                                        Thread.Sleep(1000);
                                    }
                                }
                            }
                        }
                        catch (ThreadAbortException)
                        {
                            // ignore
                        }
                        catch (Exception){
                        }
                    });
                    _soundThread.Start();
                }
            }
            catch (Exception){
            }
        }

        /// <summary>
        /// Returns a new stream holding a 44-byte RIFF/WAVE header followed by all bytes of the
        /// given stream, whatever its position. The header describes 16-bit mono PCM at 16 kHz. For
        /// example, 32000 raw bytes (one second) give a RIFF size of 32036 and a 32044-byte result,
        /// positioned at 0.
        /// </summary>
        System.IO.MemoryStream AddWaveHeaderToRawStream(MemoryStream stream){
            var data = stream.ToArray().ToList();
            var dlen = new List<byte>();
            dlen.AddRange(UTF8Encoding.UTF8.GetBytes("data"));
            // BitConverter writes in the machine's byte order; WAV fields are little-endian, which
            // matches on little-endian hosts.
            dlen.AddRange(BitConverter.GetBytes(data.Count));
            var fdata = new List<byte>();
            fdata.AddRange(UTF8Encoding.UTF8.GetBytes("fmt "));
            // 16 is the size of the fmt chunk body that follows: two shorts, two ints and two more
            // shorts.
            fdata.AddRange(BitConverter.GetBytes(16));
            fdata.AddRange(BitConverter.GetBytes((short)1)); // PCM
            fdata.AddRange(BitConverter.GetBytes((short)1)); // Channels
            fdata.AddRange(BitConverter.GetBytes(16000)); // Sample Rate
            // Byte rate is the sample rate times the 2-byte block align, 32000 bytes per second.
            fdata.AddRange(BitConverter.GetBytes(16000 * 2)); // MTA
            fdata.AddRange(BitConverter.GetBytes((short)2)); // Block align
            fdata.AddRange(BitConverter.GetBytes((short)16)); //Bps
            var header = new List<byte>();
            header.AddRange(UTF8Encoding.UTF8.GetBytes("RIFF"));
            // The RIFF size leaves out the "RIFF" tag and this size field. It counts "WAVE" (4),
            // the fmt chunk (24), the data chunk header (8) and the data, so it equals data length
            // plus 36.
            header.AddRange(BitConverter.GetBytes(data.Count + dlen.Count + fdata.Count + 4));
            header.AddRange(UTF8Encoding.UTF8.GetBytes("WAVE"));
            header.AddRange(fdata);
            header.AddRange(dlen);
            header.AddRange(data);
            return new MemoryStream(header.ToArray());
        }

        /// <summary>
        /// item is the list item and sender is the element that raised the action. Nothing happens
        /// unless sender is a FrameworkElement with a ListBox ancestor.
        /// </summary>
        public void DuplicateItemInList(object item, object sender)
        {
            FrameworkElement elem = sender as FrameworkElement;
            if (elem == null) return;

            var currentObject = VisualTreeHelper.GetParent(elem);
            // Walks up the visual tree to the nearest ancestor whose type's full name ends in
            // "ListBox". If none is found, currentObject ends as null.
            while (currentObject != null && !currentObject.GetType().FullName.EndsWith("ListBox"))
            {
                currentObject = VisualTreeHelper.GetParent(currentObject);
            }

            if (currentObject != null)
            {
                ListBox listBox = currentObject as ListBox;
                // These members are bound at run time, so ItemsSource must expose Add and the
                // clone must have a settable Name; otherwise a RuntimeBinderException is thrown
                // here.
                dynamic source = listBox.ItemsSource;
                dynamic copy = Extensions.Clone(item);
                // The copy's name is replaced before it is added, using the source list and the
                // copied name.
                copy.Name = IncreaseCountOnName(source, copy.Name);
                source.Add(copy);
                // The new copy is selected so it becomes the active item in the list.
                listBox.SelectedItem = copy;
            }
        }

        /// <summary>
        /// Selects the item in its ListBox, then queues TryDelete with the item and the found
        /// ancestor. Unlike duplication, the delete is queued even when no ListBox was found, in
        /// which case null is passed.
        /// </summary>
        public void DeleteItemFromList(object item, object sender)
        {
            FrameworkElement elem = sender as FrameworkElement;
            if (elem == null) return;

            var currentObject = VisualTreeHelper.GetParent(elem);
            while (currentObject != null && !currentObject.GetType().FullName.EndsWith("ListBox"))
            {
                currentObject = VisualTreeHelper.GetParent(currentObject);
            }
            
            if (currentObject != null)
            {
                var listBox = currentObject as ListBox;
                listBox.SelectedItem = item;
            }

            // The delete runs at ApplicationIdle priority on the current thread's dispatcher, so
            // the selection change and any higher-priority work it queued are processed before
            // TryDelete runs.
            Dispatcher.CurrentDispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new System.Action(() =>
                {
                    TryDelete(item, currentObject);
                }));
        }
    }

    #pragma warning restore 1591
}
