/*
 * Holds one editable state as a set of mostly nullable settings: vital signs, blood pressure, two
 * linked temperatures, lung, bowel, heart and vocal sounds, airway, pulse, eye, seizure and other
 * body findings. Most setters return early when the value is unchanged, then store it and call
 * RaisePropertyChanged with the property's name. Several setters also write other properties:
 * blood pressure keeps systolic at or above diastolic, the two temperatures move together while
 * linked, lung-sound presets and linking clear each other, airway obstruction drives
 * TongueFallback, and eye seizure and blink rate set each other. Flags and configs from
 * FeatureManager.Instance are read on every access and decide which views return values and what
 * BeforeCommit clears. convertTongueFallbackStateToShowing and convertLungSoundLinking rewrite
 * stored fields into the shapes the setters expect, and BeforeCommit trims fields just before the
 * state is committed.
 */
using System;

namespace VS2ThemeEditor.Model
{
    /// <summary>
    /// Null in a nullable field means the setting is unset. Change names are passed as string
    /// literals, so renaming a property without changing its literal raises a name no one listens
    /// for. Setters that write other properties depend on their order of steps, noted where it
    /// matters, to avoid endless setter loops.
    /// </summary>
    public class State : Notifier
    {
        /// <summary>
        /// Starts as an empty string rather than null, so code reading Name gets a string before
        /// anything is assigned.
        /// </summary>
        private string _name = String.Empty;
        public string Name { get { return _name; } set { if (_name == value) return; _name = value; RaisePropertyChanged("Name"); } }

        private ECG _ecg;
        public ECG TheECG { get { return _ecg; } set { if (_ecg == value) return; _ecg = value; RaisePropertyChanged("TheECG"); } }

        /// <summary>
        /// The scalar settings from here to RespirationRate follow the plain pattern: compare with
        /// the stored value, return if equal, store, raise one change. For int? and bool?, the ==
        /// check counts two nulls as equal, so setting null over null raises nothing.
        /// </summary>
        private bool? _pacingResponse;
        public bool? PacingResponse { get { return _pacingResponse; } set { if (_pacingResponse == value) return; _pacingResponse = value;  RaisePropertyChanged("PacingResponse"); } }

        private int? _pacingThreshold;
        public int? PacingThreshold { get { return _pacingThreshold; } set { if (_pacingThreshold == value) return; _pacingThreshold = value; RaisePropertyChanged("PacingThreshold"); } }
        
        private int? _hr;
        public int? HR { get { return _hr; } set { if (_hr == value) return; _hr = value; RaisePropertyChanged("HR"); } }

        private int? _spo2;
        public int? SpO2 { get { return _spo2; } set { if (_spo2 == value) return; _spo2 = value; RaisePropertyChanged("SpO2"); } }

        private double? _etCO2;
        public double? etCO2 { get { return _etCO2; } set { if (_etCO2 == value) return; _etCO2 = value; RaisePropertyChanged("etCO2"); } }

        private string _etCO2Wave;
        public string etCO2Waveform { get { return _etCO2Wave; } set { if (_etCO2Wave == value) return; _etCO2Wave = value; RaisePropertyChanged("etCO2Waveform"); } }
        
        private bool? _cyanosis;
        public bool? Cyanosis { get { return _cyanosis;} set { if (_cyanosis == value) return; _cyanosis = value; RaisePropertyChanged("Cyanosis"); } }

        private int? _cyanosisThreshold;
        public int? CyanosisThreshold { get { return _cyanosisThreshold; } set { if (_cyanosisThreshold == value) return; _cyanosisThreshold = value; RaisePropertyChanged("CyanosisThreshold"); } }
        
        private int? _respirationRate;
        public int? RespirationRate { get { return _respirationRate; } set { if (_respirationRate == value) return; _respirationRate = value; RaisePropertyChanged("RespirationRate"); } }
        
        /// <summary>
        /// When no diastolic value is stored yet, the setter first makes it 0, so the pair is never
        /// left with only one side set. It then lowers diastolic to the new systolic value if that
        /// is smaller, so systolic never ends up below diastolic. Example: diastolic 80, systolic
        /// set to 70, so diastolic becomes 70 and both become 70. Setting null leaves diastolic as
        /// it is, because comparing with null is false. CalculatedMAP is raised because it is
        /// derived from both fields.
        /// </summary>
        private int? _bpSystolic;
        public int? BPSystolic { get { return _bpSystolic; } set { if (_bpSystolic == value) return; if(_bpDiastolic == null) { _bpDiastolic = 0; RaisePropertyChanged("BPDiastolic"); } if (value < _bpDiastolic) { _bpDiastolic = value; RaisePropertyChanged("BPDiastolic"); } _bpSystolic = value; RaisePropertyChanged("BPSystolic"); RaisePropertyChanged("CalculatedMAP"); } }
        
        /// <summary>
        /// When the new diastolic value is at or above the stored systolic value, systolic is
        /// raised to match. Example: systolic 120, diastolic set to 130, so systolic becomes 130.
        /// When systolic is null, the comparison is false and systolic stays null. CalculatedMAP is
        /// raised after every stored change.
        /// </summary>
        private int? _bpDiastolic;
        public int? BPDiastolic { get { return _bpDiastolic; } set { if (_bpDiastolic == value) return; if (_bpSystolic == null) { _bpSystolic = null; RaisePropertyChanged("BPSystolic"); } if (value >= _bpSystolic) { _bpSystolic = value; RaisePropertyChanged("BPSystolic"); } _bpDiastolic = value; RaisePropertyChanged("BPDiastolic"); RaisePropertyChanged("CalculatedMAP"); } }

        /// <summary>
        /// Both limits are read through FeatureManager.Instance on every get and are not cached, so
        /// a change in the feature configuration shows on the next read.
        /// </summary>
        public int BPSysMax => FeatureManager.Instance.BPSysMax;
        public int BPDiaMax => FeatureManager.Instance.BPDiaMax;

        /// <summary>
        /// Returns null unless both pressures are set. Otherwise it adds one third of the pulse
        /// pressure to the diastolic value, using integer division.
        /// </summary>
        public int? CalculatedMAP
        {
            get
            {
                if (_bpSystolic == null || _bpDiastolic == null)
                    return null;
                // Example: systolic 120 and diastolic 80 give (40 / 3) = 13, plus 80, so 93. With
                // 100 and 60 the result is 13 + 60 = 73, and the remainder is dropped.
                return ((_bpSystolic - _bpDiastolic) / 3) + _bpDiastolic;
            }
            // The setter accepts and discards any value. The result changes only through
            // BPSystolic and BPDiastolic, which raise CalculatedMAP.
            set { }
        }

        private int? _temperature;
        /// <summary>
        /// Stored temperatures are clamped to the range 200 to 450. While TempLinked is on and the
        /// peripheral temperature feature exists, a change here also moves TPeri by the same
        /// amount.
        /// </summary>
        public int? Temperature
        { 
            get => _temperature;
            set { 
                // Null skips both clamps, because a lifted comparison with null is false, so null
                // is stored as it is.
                if (value < 200) { value = 200; }
                if (value > 450) { value = 450; }

                // The equality check runs after clamping. Example: with 450 stored, setting 500
                // clamps to 450 and returns without raising anything.
                if (_temperature == value) return;

                // _changingLinked stops the loop in which TPeri's setter would shift Temperature
                // back while this setter is shifting TPeri.
                if (FeatureManager.Instance.IsTempPeriAvailable && value != null && TempLinked == true && _changingLinked != true)
                {
                    _changingLinked = true;

                    // TPeri moves by the same change as Temperature. Example: _temperature 370 set
                    // to 380 gives 370 - 380 = -10, so TPeri 360 becomes 370. If TPeri is null, it
                    // takes the old temperature instead. _temperature is still the old value here,
                    // which is why the store comes after this block.
                    if (TPeri != null)
                        TPeri = (TPeri - ((_temperature - value)));
                    else
                        TPeri = _temperature;
                    
                    _changingLinked = false;
                }

                // Stored only after the linked adjustment, because that adjustment needs the
                // previous value to work out the change.
                _temperature = value;

                // Without the peripheral temperature feature, every temperature edit clears TPeri
                // and TempLinked. The getter then reports TempLinked as false.
                if (!FeatureManager.Instance.IsTempPeriAvailable)
                {
                    TPeri = null;
                    TempLinked = null;
                }

                // TempLinkPossible and ThisState are raised together with Temperature, so anything
                // listening to them sees each temperature edit.
                RaisePropertyChanged("Temperature");
                RaisePropertyChanged("TempLinkPossible");
                RaisePropertyChanged("ThisState");
            }
        }

        private int? _tperi;
        /// <summary>
        /// Mirrors Temperature with the same 200 to 450 clamp. Its linked branch has no check for
        /// the peripheral temperature feature.
        /// </summary>
        public int? TPeri
        {
            get => _tperi;
            set {
                if (value < 200) { value = 200; }
                if (value > 450) { value = 450; }

                if (_tperi == value) return;

                // The guard stops the recursion: Temperature's setter finds _changingLinked true
                // and does not shift TPeri back.
                if (value != null && TempLinked == true && _changingLinked != true)
                {
                    _changingLinked = true;

                    // Example: _tperi 359 set to 349 gives a change of 10, so Temperature 370
                    // becomes 360. If Temperature is null, it takes the old peripheral value. The
                    // result goes through Temperature's clamp.
                    if (Temperature != null)
                        Temperature = (Temperature - (_tperi - value));
                    else
                        Temperature = _tperi ;

                    _changingLinked = false;
                }

                _tperi = value;
                RaisePropertyChanged("TPeri");
                RaisePropertyChanged("TempLinkPossible");
                RaisePropertyChanged("ThisState");
            }
        }

        /// <summary>
        /// Returns the object itself. The temperature setters raise a change under this name, so a
        /// listener on the whole object is told when either temperature changes.
        /// </summary>
        public State ThisState => this;

        /// <summary>
        /// Reports the same feature flag as IsTempPeriAvailable. Both are read from
        /// FeatureManager.Instance on every get.
        /// </summary>
        public bool? TempLinkPossible => FeatureManager.Instance.IsTempPeriAvailable;
        public bool? IsTempPeriAvailable => FeatureManager.Instance.IsTempPeriAvailable;

        /// <summary>
        /// The Min and Max values return ten times the configured limit. TempMinText and
        /// TempMaxText return the configured values unscaled.
        /// </summary>
        public double TempMin => 10*FeatureManager.Instance.TempMin;
        public int TempMinText => FeatureManager.Instance.TempMin;
        public double TempMax => 10 * FeatureManager.Instance.TempMax;        
        public int TempMaxText => FeatureManager.Instance.TempMax;

        /// <summary>
        /// Starts as false. Null can still be stored, for example by Temperature's setter when the
        /// feature is unavailable.
        /// </summary>
        private bool? _tempLinked = false;
        public bool? TempLinked { 
            // The getter collapses null to false, so readers always get true or false.
            get => _tempLinked == true;
            set {
                if (_tempLinked == value) return;

                // Turning the link on fills whichever temperature is missing, using a fixed offset
                // of 11 between them. When both or neither are set, nothing is filled. Turning the
                // link off leaves both values as they are.
                if(value == true)
                {
                    // The guard keeps the other setters' linked branches from shifting values
                    // during this fill. Those setters would also read TempLinked as false here,
                    // because _tempLinked is stored only at the end.
                    _changingLinked = true;
                    if(TPeri == null && Temperature != null)
                    {
                        // Example: Temperature 370 gives TPeri 359. Temperature 205 gives 194,
                        // which TPeri's clamp raises to 200.
                        TPeri = Temperature - 11;
                    }
                    else if(TPeri != null && Temperature == null)
                    {
                        Temperature = TPeri + 11;
                    }
                    _changingLinked = false;
                }

                    _tempLinked = value; RaisePropertyChanged("TempLinked"); } }
        
        /// <summary>
        /// Reentrancy flag shared by Temperature, TPeri and TempLinked. Each one sets it around its
        /// writes to the other temperature, then resets it.
        /// </summary>
        private bool? _changingLinked = false;

        /// <summary>
        /// Each lung sound is a string paired with an int? volume, both using the plain compare,
        /// store and raise pattern. The four anterior and posterior fields per side are used when
        /// the sounds are not linked.
        /// </summary>
        private string _leftLungSound;
        public string LeftLungSound 
        {
            get { return _leftLungSound; }
            set
            {
                if (_leftLungSound == value)
                    return;
                _leftLungSound = value;
                RaisePropertyChanged("LeftLungSound");
            }
        }
        
        private int? _leftLungSoundVolume;
        public int? LeftLungSoundVolume 
        {
            get { return _leftLungSoundVolume; }
            set
            {
                if (_leftLungSoundVolume == value)
                    return;
                _leftLungSoundVolume = value;
                RaisePropertyChanged("LeftLungSoundVolume");
            }        
        }

        private string _rightLungSound;
        public string RightLungSound 
        {
            get { return _rightLungSound; }
            set
            {
                if (_rightLungSound == value)
                    return;
                _rightLungSound = value;
                RaisePropertyChanged("RightLungSound");
            }
        }
        
        private int? _rightLungSoundVolume;
        public int? RightLungSoundVolume 
        {
            get { return _rightLungSoundVolume; }
            set
            {
                if (_rightLungSoundVolume == value)
                    return;
                _rightLungSoundVolume = value;
                RaisePropertyChanged("RightLungSoundVolume");
            }
        }
        
        private string _leftLungSoundPosterior;
        public string LeftLungSoundPosterior 
        {
            get { return _leftLungSoundPosterior; }
            set
            {
                if (_leftLungSoundPosterior == value)
                    return;
                _leftLungSoundPosterior = value;
                RaisePropertyChanged("LeftLungSoundPosterior");
            }
        }
        
        private int? _leftLungSoundVolumePosterior;
        public int? LeftLungSoundVolumePosterior 
        {
            get { return _leftLungSoundVolumePosterior; }
            set
            {
                if (_leftLungSoundVolumePosterior == value)
                    return;
                _leftLungSoundVolumePosterior = value;
                RaisePropertyChanged("LeftLungSoundVolumePosterior");
            }
        }
        
        private string _rightLungSoundPosterior;
        public string RightLungSoundPosterior { 
            get { return _rightLungSoundPosterior; }
            set
            {
                if (_rightLungSoundPosterior == value)
                    return;
                _rightLungSoundPosterior = value;
                RaisePropertyChanged("RightLungSoundPosterior");
            }
        }
        
        private int? _rightLungSoundVolumePosterior;
        public int? RightLungSoundVolumePosterior
        {
            get { return _rightLungSoundVolumePosterior; }
            set
            {
                if (_rightLungSoundVolumePosterior == value)
                    return;
                _rightLungSoundVolumePosterior = value;
                RaisePropertyChanged("RightLungSoundVolumePosterior");
            }
        }
        
        /// <summary>
        /// Holds the single sound and volume used while SoundsLinked is true.
        /// convertLungSoundLinking fills them from the per-side fields.
        /// </summary>
        private string _linkedLungSound;
        public string LinkedLungSound 
        {
            get { return _linkedLungSound; }
            set
            {
                if (_linkedLungSound == value)
                    return;
                _linkedLungSound = value;
                RaisePropertyChanged("LinkedLungSound");
            }
        }
        
        private int? _linkedLungSoundVolume;
        public int? LinkedLungSoundVolume 
        {
            get { return _linkedLungSoundVolume; }
            set
            {
                if (_linkedLungSoundVolume == value)
                    return;
                _linkedLungSoundVolume = value;
                RaisePropertyChanged("LinkedLungSoundVolume");
            }
        }
        
        /// <summary>
        /// These eight position fields, with their eight volume fields below, are all cleared
        /// together when UsingPresets is turned on or SoundsLinked is turned on.
        /// </summary>
        private string _LungSoundLeftAnteriorLower;
        public string LungSoundLeftAnteriorLower
        {
            get { return _LungSoundLeftAnteriorLower; }
            set
            {
                if (_LungSoundLeftAnteriorLower == value)
                    return;
                _LungSoundLeftAnteriorLower = value;
                RaisePropertyChanged("LungSoundLeftAnteriorLower");
            }
        }
        
        private string _LungSoundLeftAnteriorUpper;
        public string LungSoundLeftAnteriorUpper
        {
            get { return _LungSoundLeftAnteriorUpper; }
            set
            {
                if (_LungSoundLeftAnteriorUpper == value)
                    return;
                _LungSoundLeftAnteriorUpper = value;
                RaisePropertyChanged("LungSoundLeftAnteriorUpper");
            }
        }

        private string _LungSoundRightAnteriorLower;
        public string LungSoundRightAnteriorLower
        {
            get { return _LungSoundRightAnteriorLower; }
            set
            {
                if (_LungSoundRightAnteriorLower == value)
                    return;
                _LungSoundRightAnteriorLower = value;
                RaisePropertyChanged("LungSoundRightAnteriorLower");
            }
        }
        
        private string _LungSoundRightAnteriorUpper;
        public string LungSoundRightAnteriorUpper
        {
            get { return _LungSoundRightAnteriorUpper; }
            set
            {
                if (_LungSoundRightAnteriorUpper == value)
                    return;
                _LungSoundRightAnteriorUpper = value;
                RaisePropertyChanged("LungSoundRightAnteriorUpper");
            }
        }
        
        private string _LungSoundLeftPosteriorLower;
        public string LungSoundLeftPosteriorLower
        {
            get { return _LungSoundLeftPosteriorLower; }
            set
            {
                if (_LungSoundLeftPosteriorLower == value)
                    return;
                _LungSoundLeftPosteriorLower = value;
                RaisePropertyChanged("LungSoundLeftPosteriorLower");
            }
        }
        
        private string _LungSoundLeftPosteriorUpper;
        public string LungSoundLeftPosteriorUpper
        {
            get { return _LungSoundLeftPosteriorUpper; }
            set
            {
                if (_LungSoundLeftPosteriorUpper == value)
                    return;
                _LungSoundLeftPosteriorUpper = value;
                RaisePropertyChanged("LungSoundLeftPosteriorUpper");
            }
        }
        
        private string _LungSoundRightPosteriorLower;
        public string LungSoundRightPosteriorLower
        {
            get { return _LungSoundRightPosteriorLower; }
            set
            {
                if (_LungSoundRightPosteriorLower == value)
                    return;
                _LungSoundRightPosteriorLower = value;
                RaisePropertyChanged("LungSoundRightPosteriorLower");
            }
        }
        
        private string _LungSoundRightPosteriorUpper;
        public string LungSoundRightPosteriorUpper
        {
            get { return _LungSoundRightPosteriorUpper; }
            set
            {
                if (_LungSoundRightPosteriorUpper == value)
                    return;
                _LungSoundRightPosteriorUpper = value;
                RaisePropertyChanged("LungSoundRightPosteriorUpper");
            }
        }

        /// <summary>
        /// Volumes for the same eight positions. Each is compared with nullable equality, so two
        /// nulls count as a match in convertLungSoundLinking.
        /// </summary>
        private int? _LungSoundVolumeLeftAnteriorLower;
        public int? LungSoundVolumeLeftAnteriorLower
        {
            get { return _LungSoundVolumeLeftAnteriorLower; }
            set
            {
                if (_LungSoundVolumeLeftAnteriorLower == value)
                    return;
                _LungSoundVolumeLeftAnteriorLower = value;
                RaisePropertyChanged("LungSoundVolumeLeftAnteriorLower");
            }
        }
        
        private int? _LungSoundVolumeLeftAnteriorUpper;
        public int? LungSoundVolumeLeftAnteriorUpper
        {
            get { return _LungSoundVolumeLeftAnteriorUpper; }
            set
            {
                if (_LungSoundVolumeLeftAnteriorUpper == value)
                    return;
                _LungSoundVolumeLeftAnteriorUpper = value;
                RaisePropertyChanged("LungSoundVolumeLeftAnteriorUpper");
            }
        }

        private int? _LungSoundVolumeRightAnteriorLower;
        public int? LungSoundVolumeRightAnteriorLower
        {
            get { return _LungSoundVolumeRightAnteriorLower; }
            set
            {
                if (_LungSoundVolumeRightAnteriorLower == value)
                    return;
                _LungSoundVolumeRightAnteriorLower = value;
                RaisePropertyChanged("LungSoundVolumeRightAnteriorLower");
            }
        }
        
        private int? _LungSoundVolumeRightAnteriorUpper;
        public int? LungSoundVolumeRightAnteriorUpper
        {
            get { return _LungSoundVolumeRightAnteriorUpper; }
            set
            {
                if (_LungSoundVolumeRightAnteriorUpper == value)
                    return;
                _LungSoundVolumeRightAnteriorUpper = value;
                RaisePropertyChanged("LungSoundVolumeRightAnteriorUpper");
            }
        }
        
        private int? _LungSoundVolumeLeftPosteriorLower;
        public int? LungSoundVolumeLeftPosteriorLower
        {
            get { return _LungSoundVolumeLeftPosteriorLower; }
            set
            {
                if (_LungSoundVolumeLeftPosteriorLower == value)
                    return;
                _LungSoundVolumeLeftPosteriorLower = value;
                RaisePropertyChanged("LungSoundVolumeLeftPosteriorLower");
            }
        }
        
        private int? _LungSoundVolumeLeftPosteriorUpper;
        public int? LungSoundVolumeLeftPosteriorUpper
        {
            get { return _LungSoundVolumeLeftPosteriorUpper; }
            set
            {
                if (_LungSoundVolumeLeftPosteriorUpper == value)
                    return;
                _LungSoundVolumeLeftPosteriorUpper = value;
                RaisePropertyChanged("LungSoundVolumeLeftPosteriorUpper");
            }
        }
        
        private int? _LungSoundVolumeRightPosteriorLower;
        public int? LungSoundVolumeRightPosteriorLower
        {
            get { return _LungSoundVolumeRightPosteriorLower; }
            set
            {
                if (_LungSoundVolumeRightPosteriorLower == value)
                    return;
                _LungSoundVolumeRightPosteriorLower = value;
                RaisePropertyChanged("LungSoundVolumeRightPosteriorLower");
            }
        }
        
        private int? _LungSoundVolumeRightPosteriorUpper;
        public int? LungSoundVolumeRightPosteriorUpper
        {
            get { return _LungSoundVolumeRightPosteriorUpper; }
            set
            {
                if (_LungSoundVolumeRightPosteriorUpper == value)
                    return;
                _LungSoundVolumeRightPosteriorUpper = value;
                RaisePropertyChanged("LungSoundVolumeRightPosteriorUpper");
            }
        }

        /// <summary>
        /// Each preset setter also raises UsingPresets, because UsingPresets is derived from
        /// whether either preset is set.
        /// </summary>
        private string _LungSoundLeftPreset;
        public string LungSoundLeftPreset
        {
            get { return _LungSoundLeftPreset; }
            set
            {
                if (_LungSoundLeftPreset == value)
                    return;
                _LungSoundLeftPreset = value;
                RaisePropertyChanged("LungSoundLeftPreset");
                RaisePropertyChanged("UsingPresets");
            }
        }
        
        private string _LungSoundRightPreset;
        public string LungSoundRightPreset
        {
            get { return _LungSoundRightPreset; }
            set
            {
                if (_LungSoundRightPreset == value)
                    return;
                _LungSoundRightPreset = value;
                RaisePropertyChanged("LungSoundRightPreset");
                RaisePropertyChanged("UsingPresets");
            }
        }

        /// <summary>
        /// Not stored anywhere: it reads the two preset fields. Writing it either clears both
        /// presets or turns presets on.
        /// </summary>
        public bool UsingPresets
        {
            get
            {
                // True when at least one preset is non-null.
                return LungSoundLeftPreset != null || LungSoundRightPreset != null;
            }
            set
            {
                // Turning presets off clears both presets and leaves every other lung sound field
                // as it is.
                if(!value)
                {
                    LungSoundRightPreset = null;
                    LungSoundLeftPreset = null;
                }
                else
                {
                    // Presets that are missing default to the string "Normal". Presets that are
                    // already set are kept.
                    if (LungSoundLeftPreset == null)
                        LungSoundLeftPreset = "Normal";
                    if (LungSoundRightPreset == null)
                        LungSoundRightPreset = "Normal";

                    // Turning presets on turns SoundsLinked off. This does not loop, because
                    // SoundsLinked's setter calls UsingPresets only when it is being set to true.
                    // All sixteen position sound and volume fields are then cleared.
                    SoundsLinked = false;
                    LungSoundRightAnteriorLower = LungSoundRightAnteriorUpper = LungSoundRightPosteriorLower = LungSoundRightPosteriorUpper = LungSoundLeftAnteriorLower = LungSoundLeftAnteriorUpper = LungSoundLeftPosteriorLower = LungSoundLeftPosteriorUpper = null;
                    LungSoundVolumeRightAnteriorLower = LungSoundVolumeRightAnteriorUpper = LungSoundVolumeRightPosteriorLower = LungSoundVolumeRightPosteriorUpper = LungSoundVolumeLeftAnteriorLower = LungSoundVolumeLeftAnteriorUpper = LungSoundVolumeLeftPosteriorLower = LungSoundVolumeLeftPosteriorUpper = null;
                }

                // There is no early return in this setter, so the change is raised on every
                // assignment, even when nothing changed.
                RaisePropertyChanged("UsingPresets");
            }
        }

        /// <summary>
        /// Starts unlinked.
        /// </summary>
        private bool _soundsLinked = false;
        public bool SoundsLinked
        {
            get { return _soundsLinked; }
            set
            {
                if (_soundsLinked == value)
                    return;
                // The field is stored before the side effects run. That way, if UsingPresets
                // reached back into this setter, the equality check would return early.
                _soundsLinked = value;
                if (value)
                {
                    // Linking turns presets off, which clears both presets, then clears all
                    // sixteen position fields. The four per-side fields and LinkedLungSound are
                    // not touched here. Turning linking off clears nothing.
                    UsingPresets = false;
                    LungSoundRightAnteriorLower = LungSoundRightAnteriorUpper = LungSoundRightPosteriorLower = LungSoundRightPosteriorUpper = LungSoundLeftAnteriorLower = LungSoundLeftAnteriorUpper = LungSoundLeftPosteriorLower = LungSoundLeftPosteriorUpper = null;
                    LungSoundVolumeRightAnteriorLower = LungSoundVolumeRightAnteriorUpper = LungSoundVolumeRightPosteriorLower = LungSoundVolumeRightPosteriorUpper = LungSoundVolumeLeftAnteriorLower = LungSoundVolumeLeftAnteriorUpper = LungSoundVolumeLeftPosteriorLower = LungSoundVolumeLeftPosteriorUpper = null;
                }
                

                RaisePropertyChanged("SoundsLinked");
            }
        }        

        /// <summary>
        /// The single bowel sound and its volume follow the plain pattern. The four quadrant fields
        /// below are separate from them.
        /// </summary>
        private string _bowelSound;
        public string BowelSound
        {
            get { return _bowelSound; }
            set
            {
                if (_bowelSound == value)
                    return;
                _bowelSound = value;
                RaisePropertyChanged("BowelSound");
            }
        }
        
        private int? _bowelSoundVolume;
        public int? BowelSoundVolume 
        {
            get { return _bowelSoundVolume; }
            set
            {
                if (_bowelSoundVolume == value)
                    return;
                _bowelSoundVolume = value;
                RaisePropertyChanged("BowelSoundVolume");
            }
        }

        /// <summary>
        /// Calls through to FeatureManager on every read. No change is ever raised for it.
        /// </summary>
        public bool HasExtendedBowelSounds { get { return FeatureManager.Instance.HasExtendedBowelSounds(); } }

        /// <summary>
        /// Four quadrant bowel sounds, each with its own int? volume further down. No setter in
        /// this class ties them to BowelSound.
        /// </summary>
        private string _BowelSoundUpperLeft;
        public string BowelSoundUpperLeft
        {
            get { return _BowelSoundUpperLeft; }
            set
            {
                if (_BowelSoundUpperLeft == value)
                    return;
                _BowelSoundUpperLeft = value;
                RaisePropertyChanged("BowelSoundUpperLeft");
            }
        }
        
        private string _BowelSoundUpperRight;
        public string BowelSoundUpperRight
        {
            get { return _BowelSoundUpperRight; }
            set
            {
                if (_BowelSoundUpperRight == value)
                    return;
                _BowelSoundUpperRight = value;
                RaisePropertyChanged("BowelSoundUpperRight");
            }
        }
        
        private string _BowelSoundLowerLeft;
        public string BowelSoundLowerLeft
        {
            get { return _BowelSoundLowerLeft; }
            set
            {
                if (_BowelSoundLowerLeft == value)
                    return;
                _BowelSoundLowerLeft = value;
                RaisePropertyChanged("BowelSoundLowerLeft");
            }
        }
        
        private string _BowelSoundLowerRight;
        public string BowelSoundLowerRight
        {
            get { return _BowelSoundLowerRight; }
            set
            {
                if (_BowelSoundLowerRight == value)
                    return;
                _BowelSoundLowerRight = value;
                RaisePropertyChanged("BowelSoundLowerRight");
            }
        }

        private int? _BowelSoundUpperLeftVolume;
        public int? BowelSoundUpperLeftVolume
        {
            get { return _BowelSoundUpperLeftVolume; }
            set
            {
                if (_BowelSoundUpperLeftVolume == value)
                    return;
                _BowelSoundUpperLeftVolume = value;
                RaisePropertyChanged("BowelSoundUpperLeftVolume");
            }
        }
        
        private int? _BowelSoundUpperRightVolume;
        public int? BowelSoundUpperRightVolume
        {
            get { return _BowelSoundUpperRightVolume; }
            set
            {
                if (_BowelSoundUpperRightVolume == value)
                    return;
                _BowelSoundUpperRightVolume = value;
                RaisePropertyChanged("BowelSoundUpperRightVolume");
            }
        }
        
        private int? _BowelSoundLowerLeftVolume;
        public int? BowelSoundLowerLeftVolume
        {
            get { return _BowelSoundLowerLeftVolume; }
            set
            {
                if (_BowelSoundLowerLeftVolume == value)
                    return;
                _BowelSoundLowerLeftVolume = value;
                RaisePropertyChanged("BowelSoundLowerLeftVolume");
            }
        }
        
        private int? _BowelSoundLowerRightVolume;
        public int? BowelSoundLowerRightVolume
        {
            get { return _BowelSoundLowerRightVolume; }
            set
            {
                if (_BowelSoundLowerRightVolume == value)
                    return;
                _BowelSoundLowerRightVolume = value;
                RaisePropertyChanged("BowelSoundLowerRightVolume");
            }
        }

        /// <summary>
        /// Heart sound and volume follow the plain compare, store and raise pattern.
        /// </summary>
        private string _heartSound;
        public string HeartSound 
        {
            get { return _heartSound; }
            set
            {
                if (_heartSound == value)
                    return;
                _heartSound = value;
                RaisePropertyChanged("HeartSound");
            }
        }
        
        private int? _heartSoundVolume;
        public int? HeartSoundVolume 
        {
            get { return _heartSoundVolume; }
            set
            {
                if (_heartSoundVolume == value)
                    return;
                _heartSoundVolume = value;
                RaisePropertyChanged("HeartSoundVolume");
            }        
        }

        /// <summary>
        /// Besides storing the value, this setter keeps TongueFallback in step, and it raises the
        /// three configuration views that are derived from the value.
        /// </summary>
        private int? _airwayObstruction;
        public int? AirwayObstruction 
        {
            get { return _airwayObstruction; }
            set
            {
                if (_airwayObstruction == value)
                    return;

                // TongueFallback becomes true for 6, and stays true for values below 4 when it
                // already was. Otherwise, when the airway obstruction config has TongueFallback
                // set to true, it is turned off. Example: with TongueFallback true, setting 2
                // keeps it true, while setting 5 clears it only if the config allows. Null matches
                // neither comparison.
                if (value == 6 || (value < 4 && TongueFallback == true))
                    TongueFallback = true;
                else
                if (FeatureManager.Instance.GetAirwayObstructionConfig().TongueFallback == true)
                    TongueFallback = false;
                
                // Stored after TongueFallback is adjusted. The TongueFallback logic reads only the
                // new value, so this order does not change the result.
                _airwayObstruction = value;
                RaisePropertyChanged("AirwayObstruction");
                // All three views are raised on every change, because each one derives from
                // _airwayObstruction.
                RaisePropertyChanged("AirwayObstructionWithPartials");
                RaisePropertyChanged("AirwayObstructionWithoutPartials");
                RaisePropertyChanged("AirwayObstructionAsLungInflation");
            }        
        }

        /// <summary>
        /// Returns the value only when the config allows partial blockage and the lung inflation
        /// feature is off. Otherwise it returns null, so at most one of the partial views shows a
        /// value.
        /// </summary>
        public int? AirwayObstructionWithPartials { 
            get {
                if (_airwayObstruction.HasValue)
                {
                    return FeatureManager.Instance.GetAirwayObstructionConfig().PartialBlockage == true && FeatureManager.Instance.HasLungInflation == false ? _airwayObstruction : (int?)null;
                }
                return null;
            } 
        }
        
        /// <summary>
        /// The counterpart for configs where partial blockage is explicitly false, again only while
        /// the lung inflation feature is off.
        /// </summary>
        public int? AirwayObstructionWithoutPartials { 
            get {
                if (_airwayObstruction.HasValue)
                {
                    return FeatureManager.Instance.GetAirwayObstructionConfig().PartialBlockage == false && FeatureManager.Instance.HasLungInflation == false ? _airwayObstruction : (int?)null;
                }
                return null;
            } 
        }

        /// <summary>
        /// Returns the value whenever the lung inflation feature is on. In that case both partial
        /// views return null.
        /// </summary>
        public int? AirwayObstructionAsLungInflation { 
            get {
                if (_airwayObstruction.HasValue)
                {
                    return FeatureManager.Instance.HasLungInflation == true ? _airwayObstruction : (int?)null;
                }
                return null;
            } 
        }
        
        /// <summary>
        /// Written by AirwayObstruction's setter and indirectly by
        /// convertTongueFallbackStateToShowing. Setting it directly does not change
        /// AirwayObstruction.
        /// </summary>
        private bool? _tongueFallback;
        public bool? TongueFallback
        {
            get { return _tongueFallback; }
            set
            {
                if (_tongueFallback == value)
                    return;
                _tongueFallback = value;
                RaisePropertyChanged("TongueFallback");
            }
        }
        
        private int? _pulmonaryResistance;
        public int? PulmonaryResistance { 
            get => _pulmonaryResistance;
            set {
                if (_pulmonaryResistance == value)
                    return;
                _pulmonaryResistance = value;
                RaisePropertyChanged("PulmonaryResistance");
            }
        }

        /// <summary>
        /// Turning the override on fills missing pulse values with 0 before storing. The peripheral
        /// pulse is filled only when the pulse config has peripheral values. Turning it off or to
        /// null changes no pulse field.
        /// </summary>
        private bool? _overridePulse;
        public bool? OverridePulse 
        {
            get { return _overridePulse; }
            set
            {
                if (_overridePulse == value)
                    return;
                if(value != null && value == true)
                {
                    if (PulseCentral == null)
                        PulseCentral = 0;
                    // Pulses that already have a value are kept. Only nulls become 0.
                    if (FeatureManager.Instance.GetPulseConfig().PeripheralValues != null)
                        if (PulsePeripheral == null)
                            PulsePeripheral = 0;
                }

                // Stored after the defaults, so by the time the OverridePulse change is raised,
                // the pulse values it needs are already set.
                _overridePulse = value;
                RaisePropertyChanged("OverridePulse");
            }
        }
        private int? _pulseCentral;
        public int? PulseCentral
        {
            get { return _pulseCentral; }
            set
            {
                if (_pulseCentral == value)
                    return;
                _pulseCentral = value;
                RaisePropertyChanged("PulseCentral");
            }
        }
        
        private int? _pulsePeripheral;
        public int? PulsePeripheral 
        {
            get { return _pulsePeripheral; }
            set
            {
                if (_pulsePeripheral == value)
                    return;
                _pulsePeripheral = value;
                RaisePropertyChanged("PulsePeripheral");
            }        
        }

        /// <summary>
        /// The umbilical pulse is never cleared by BeforeCommit, unlike the central and peripheral
        /// pulses.
        /// </summary>
        private int? _pulseUmbilical;
        public int? PulseUmbilical
        {
            get { return _pulseUmbilical; }
            set
            {
                if (_pulseUmbilical == value)
                    return;
                _pulseUmbilical = value;
                RaisePropertyChanged("PulseUmbilical");
            }
        }
        
        /// <summary>
        /// Read through FeatureManager on every access.
        /// </summary>
        public bool HasUmbilical { get { return FeatureManager.Instance.HasUmbilical(); } }
        
        /// <summary>
        /// The Korotkoff gap and volume follow the plain pattern.
        /// </summary>
        private bool? _korotkoffGap;
        public bool? KorotkoffGap
        {
            get { return _korotkoffGap; }
            set
            {
                if (_korotkoffGap == value)
                    return;
                _korotkoffGap = value;
                RaisePropertyChanged("KorotkoffGap");
            }        
        }

        private int? _korotkoffVolume;
        public int? KorotkoffVolume 
        {
            get { return _korotkoffVolume; }
            set
            {
                if (_korotkoffVolume == value)
                    return;
                _korotkoffVolume = value;
                RaisePropertyChanged("KorotkoffVolume");
            }
        }

        /// <summary>
        /// Plain stored flag. Nothing in this class sets other fields from it.
        /// </summary>
        private bool? _allNormal;
        public bool? AllNormal 
        {
            get { return _allNormal; }
            set
            {
                if (_allNormal == value)
                    return;
                _allNormal = value;
                RaisePropertyChanged("AllNormal");
            }        
        }

        /// <summary>
        /// Plain stored value. Nothing here applies a range or unit to it.
        /// </summary>
        private int? _transitionTime;
        public int? TransitionTime 
        {
            get { return _transitionTime; }
            set
            {
                if (_transitionTime == value)
                    return;
                _transitionTime = value;
                RaisePropertyChanged("TransitionTime");
            }        
        }

        private bool? _shockActivation;
        public bool? ShockActivation 
        {
            get { return _shockActivation; }
            set
            {
                if (_shockActivation == value)
                    return;
                _shockActivation = value;
                RaisePropertyChanged("ShockActivation");
            }        
        }

        private bool? _exhaleCO2;
        public bool? ExhaleCO2 
        {
            get { return _exhaleCO2; }
            set
            {
                if (_exhaleCO2 == value)
                    return;
                _exhaleCO2 = value;
                RaisePropertyChanged("ExhaleCO2");
            }        
        }

        /// <summary>
        /// Also raises the two name-specific views, because each of them derives from ChestRise.
        /// </summary>
        private int? _chestRise;
        public int? ChestRise 
        {
            get { return _chestRise; }
            set
            {
                if (_chestRise == value)
                    return;
                _chestRise = value;
                RaisePropertyChanged("ChestRise");
                RaisePropertyChanged("ChestRiseNormalName");
                RaisePropertyChanged("ChestRiseAltName");
            }        
        }


        /// <summary>
        /// Exactly one of these two views returns ChestRise, chosen by HasChestRiseAltName. The
        /// other returns null. Example: with the alternate name on, ChestRise 2 gives
        /// ChestRiseAltName 2 and ChestRiseNormalName null.
        /// </summary>
        public int? ChestRiseNormalName => FeatureManager.Instance.HasChestRiseAltName ? (int?)null : ChestRise;
        public int? ChestRiseAltName => FeatureManager.Instance.HasChestRiseAltName ? ChestRise : (int?)null;

        /// <summary>
        /// Feature checks read on every access, with no change raised.
        /// </summary>
        public bool HasChestRiseOff => FeatureManager.Instance.HasChestRiseOff;
        public bool HasChestRiseExtended => FeatureManager.Instance.HasChestRiseExtended();

        private int? _BreathingPattern;
        public int? BreathingPattern { 
            get => _BreathingPattern;
            set {
                if (_BreathingPattern == value)
                    return;
                _BreathingPattern = value;
                RaisePropertyChanged("BreathingPattern");
            }
        }

        private bool? _silencepulses;
        public bool? SilencePulses {
            get => _silencepulses;
            set
            {
                if (_silencepulses == value)
                    return;
                _silencepulses = value;
                RaisePropertyChanged("SilencePulses");
            }
        }
        
        private int? _muscleTone;
        public int? MuscleTone {
            get => _muscleTone;
            set
            {
                if (_muscleTone == value)
                    return;
                _muscleTone = value;
                RaisePropertyChanged("MuscleTone");
            }
        }
        /// <summary>
        /// Read through FeatureManager on every access.
        /// </summary>
        public bool HasMuscleToneArmSeizures { get { return FeatureManager.Instance.HasMuscleToneArmSeizures(); } }

        private string _vocalSound;
        public string VocalSound 
        {
            get { return _vocalSound; }
            set
            {
                if (_vocalSound == value)
                    return;
                _vocalSound = value;
                RaisePropertyChanged("VocalSound");
            }        
        }
        
        private int? _vocalSoundVolume;
        public int? VocalSoundVolume 
        {
            get { return _vocalSoundVolume; }
            set
            {
                if (_vocalSoundVolume == value)
                    return;
                _vocalSoundVolume = value;
                RaisePropertyChanged("VocalSoundVolume");
            }
        }
        
        /// <summary>
        /// Plain nullable flag with the same compare, store and raise pattern.
        /// </summary>
        private bool? _vocalSoundRepeat;
        public bool? VocalSoundRepeat {
            get => _vocalSoundRepeat; set { if(_vocalSoundRepeat == value) return; _vocalSoundRepeat = value; RaisePropertyChanged("VocalSoundRepeat");  } }
        
        /// <summary>
        /// Plain nullable flag. This class does not check that only one state is marked as the
        /// start state.
        /// </summary>
        private bool? _startState;
        public bool? StartState {
            get { return _startState; }
            set
            {
                if (_startState == value)
                    return;
                _startState = value;
                RaisePropertyChanged("StartState");
            }        
        }

        private int? _tongueEdema;
        public int? TongueEdema 
        {
            get { return _tongueEdema; }
            set
            {
                if (_tongueEdema == value)
                    return;
                _tongueEdema = value;
                RaisePropertyChanged("TongueEdema");
            }
        }
        
        private int? _stomachDistension;
        public int? StomachDistension 
        {
            get => _stomachDistension;
            set
            {
                if (_stomachDistension == value)
                    return;
                _stomachDistension = value;
                RaisePropertyChanged("StomachDistension");
            }
        }
        public bool HasExtendedStomachDistension => FeatureManager.Instance.HasExtendedStomachDistension;
        
        /// <summary>
        /// SeizureOn, HeadSeizure and LimpHead are plain stored values. The Has* properties next to
        /// them pass through FeatureManager results as bool?.
        /// </summary>
        private bool? _seizureOn;
        public bool? SeizureOn { get { return _seizureOn; } set { if (_seizureOn == value) return; _seizureOn = value; RaisePropertyChanged("SeizureOn"); } }
        public bool? HasEyeSeizure { get { return FeatureManager.Instance.HasEyeSeizure(); } }
        public bool? HasSeizure { get { return FeatureManager.Instance.HasSeizure(); } }
        public bool? HasHeadSeizure { get { return FeatureManager.Instance.HasHeadSeizure(); } }
        public bool? HasLimpHead { get { return FeatureManager.Instance.HasLimpHead(); } }

        private bool? _EyeSeizure;
        /// <summary>
        /// Turning the eye seizure on forces EyesBlinkRate to 8. The flag is stored first, so when
        /// the blink rate setter sets EyeSeizure back to true, it finds the value unchanged and
        /// returns. Turning it off or to null leaves the blink rate as it is.
        /// </summary>
        public bool? EyeSeizure { get { return _EyeSeizure; } set { if (_EyeSeizure == value) return; _EyeSeizure = value; if (value == true) EyesBlinkRate = 8; RaisePropertyChanged("EyeSeizure"); } }

        private bool? _HeadSeizure;
        public bool? HeadSeizure { get { return _HeadSeizure; } set { if (_HeadSeizure == value) return; _HeadSeizure = value; RaisePropertyChanged("HeadSeizure"); } }

        private int? _LimpHead;
        public int? LimpHead { get { return _LimpHead; } set { if (_LimpHead == value) return; _LimpHead = value; RaisePropertyChanged("LimpHead"); } }

        private int? _seizureStrength;
        public int? SeizureStrength 
        {
            get { return _seizureStrength; }
            set
            {
                if (_seizureStrength == value)
                    return;
                _seizureStrength = value;
                RaisePropertyChanged("SeizureStrength");
            }
        }

        private int? _seizureType;
        public int? SeizureType 
        {
            get { return _seizureType; }
            set
            {
                if (_seizureType == value)
                    return;
                _seizureType = value;
                RaisePropertyChanged("SeizureType");
            }        
        }

        private bool? _compressorOn;
        public bool? CompressorOn
        {
            get { return _compressorOn; }
            set
            {
                if (_compressorOn == value)
                    return;
                _compressorOn = value;
                RaisePropertyChanged("CompressorOn");
            }
        }
        
        private int? _compressorSetting;
        public int? CompressorSetting 
        {
            get { return _compressorSetting; }
            set
            {
                if (_compressorSetting == value)
                    return;
                _compressorSetting = value;
                RaisePropertyChanged("CompressorSetting");
            }        
        }

        private bool? _pneumothoraxLeft;
        public bool? PneumothoraxLeft 
        {
            get { return _pneumothoraxLeft; }
            set
            {
                if (_pneumothoraxLeft == value)
                    return;
                _pneumothoraxLeft = value;
                RaisePropertyChanged("PneumothoraxLeft");
            }
        }
        
        private bool? _pneumothoraxRight;
        public bool? PneumothoraxRight 
        {
            get { return _pneumothoraxRight; }
            set
            {
                if (_pneumothoraxRight == value)
                    return;
                _pneumothoraxRight = value;
                RaisePropertyChanged("PneumothoraxRight");
            }        
        }
        
        private int? _EyesLightSensitivity;
        public int? EyesLightSensitivity
        {
            get { return _EyesLightSensitivity; }
            set
            {
                if (_EyesLightSensitivity == value)
                    return;
                _EyesLightSensitivity = value;
                RaisePropertyChanged("EyesLightSensitivity");
            }
        }

        private int? _EyesBlinkRate;
        /// <summary>
        /// The blink rate and EyeSeizure set each other. A rate of 8 turns the eye seizure on. Any
        /// other rate clears it to null, but only if it was true.
        /// </summary>
        public int? EyesBlinkRate {
            get => _EyesBlinkRate; set {
                if (_EyesBlinkRate == value)
                    return;
                // Stored before touching EyeSeizure, so its setter's assignment of 8 back into
                // this property finds the value unchanged and stops there.
                _EyesBlinkRate = value;

                // Example: with rate 8 and EyeSeizure true, setting the rate to 3 makes EyeSeizure
                // null. Setting the rate to 3 again raises nothing.
                if (value == 8)
                {
                    EyeSeizure = true;
                }
                else if (EyeSeizure == true)
                {
                    EyeSeizure = null;
                }
                
                RaisePropertyChanged("EyesBlinkRate");
            }
        }        
        
        private int? _EyesEyelidStatus;
        public int? EyesEyelidStatus
        {
            get { return _EyesEyelidStatus; }
            set
            {
                if (_EyesEyelidStatus == value)
                    return;
                _EyesEyelidStatus = value;
                RaisePropertyChanged("EyesEyelidStatus");
            }
        }
        
        private int? _EyesPupilSizeLeft;
        public int? EyesPupilSizeLeft
        {
            get { return _EyesPupilSizeLeft; }
            set
            {
                if (_EyesPupilSizeLeft == value)
                    return;
                _EyesPupilSizeLeft = value;
                RaisePropertyChanged("EyesPupilSizeLeft");
            }
        }
        
        private int? _EyesPupilSizeRight;
        public int? EyesPupilSizeRight
        {
            get { return _EyesPupilSizeRight; }
            set
            {
                if (_EyesPupilSizeRight == value)
                    return;
                _EyesPupilSizeRight = value;
                RaisePropertyChanged("EyesPupilSizeRight");
            }
        }
        
        public bool HasPupils { get { return FeatureManager.Instance.HasPupils(); } }

        /// <summary>
        /// An int? rather than a bool, stored as given. The sternum and left-hand refill times
        /// below are separate plain fields.
        /// </summary>
        private int? _CapillaryRefillTimeEnabled;
        public int? CapillaryRefillTimeEnabled {
            get => _CapillaryRefillTimeEnabled;
            set {
                if (_CapillaryRefillTimeEnabled == value)
                    return;
                _CapillaryRefillTimeEnabled = value;
                RaisePropertyChanged("CapillaryRefillTimeEnabled");
            }
        }

        private int ? _CapillaryRefillTimeSternum_Seconds;

        public int? CapillaryRefillTimeSternum_Seconds {
            get => _CapillaryRefillTimeSternum_Seconds;
            set {
                if (_CapillaryRefillTimeSternum_Seconds == value)
                    return;
                _CapillaryRefillTimeSternum_Seconds = value;
                RaisePropertyChanged("CapillaryRefillTimeSternum_Seconds");
            }
        }
        
        private int? _CapillaryRefillTimeLeftHand_Seconds;
        public int? CapillaryRefillTimeLeftHand_Seconds
        {
            get { return _CapillaryRefillTimeLeftHand_Seconds; }
            set
            {
                if (_CapillaryRefillTimeLeftHand_Seconds == value)
                    return;
                _CapillaryRefillTimeLeftHand_Seconds = value;
                RaisePropertyChanged("CapillaryRefillTimeLeftHand_Seconds");
            }
        }
        

        /// <summary>
        /// Fontanelle, EnlargedLiver, LungCompliance and the airway fields below follow the plain
        /// compare, store and raise pattern.
        /// </summary>
        private int? _Fontanelle;
        public int? Fontanelle 
        {
            get { return _Fontanelle; }
            set
            {
                if (_Fontanelle == value)
                    return;
                _Fontanelle = value;
                RaisePropertyChanged("Fontanelle");
            }
        }
        
        private int? _EnlargedLiver;
        public int? EnlargedLiver
        {
            get { return _EnlargedLiver; }
            set
            {
                if (_EnlargedLiver == value)
                    return;
                _EnlargedLiver = value;
                RaisePropertyChanged("EnlargedLiver");
            }
        }

        private int? _LungCompliance;
        public int? LungCompliance
        {
            get { return _LungCompliance; }
            set
            {
                if (_LungCompliance == value)
                    return;
                _LungCompliance = value;
                RaisePropertyChanged("LungCompliance");
            }
        }
        /// <summary>
        /// Read through FeatureManager on every access.
        /// </summary>
        public bool HasExtendedLungCompliance { get { return FeatureManager.Instance.HasExtendedLungCompliance(); } }

        private int? _OpeningBreathsCount;
        public int? OpeningBreathsCount
        {
            get { return _OpeningBreathsCount; }
            set
            {
                if (_OpeningBreathsCount == value)
                    return;
                _OpeningBreathsCount = value;
                RaisePropertyChanged("OpeningBreathsCount");
            }
        }

        private int? _Laryngospasm;
        public int? Laryngospasm
        {
            get { return _Laryngospasm; }
            set
            {
                if (_Laryngospasm == value)
                    return;
                _Laryngospasm = value;
                RaisePropertyChanged("Laryngospasm");
            }
        }
        
        private bool? _PharyngealObstruction;
        public bool? PharyngealObstruction
        {
            get { return _PharyngealObstruction; }
            set
            {
                if (_PharyngealObstruction == value)
                    return;
                _PharyngealObstruction = value;
                RaisePropertyChanged("PharyngealObstruction");
            }
        }

        /// <summary>
        /// Rewrites airway obstruction values into another set of codes. If TongueFallback is true,
        /// the value becomes 6. Otherwise 0 becomes 4 and 3 becomes 5, and any other value is kept.
        /// Each assignment goes through AirwayObstruction's setter, so its TongueFallback rule and
        /// view changes apply.
        /// </summary>
        internal void convertTongueFallbackStateToShowing()
        {
            // Example: TongueFallback false and AirwayObstruction 3 gives 5. Since 5 is neither 6
            // nor below 4, the setter may clear TongueFallback, but only if the config has it on.
            if (TongueFallback != null && TongueFallback.Value == true)
                AirwayObstruction = 6;
            else if (this.AirwayObstruction == 0)
                AirwayObstruction = 4;
            else if (AirwayObstruction == 3)
                AirwayObstruction = 5;
        }

        /// <summary>
        /// Looks for per-side lung sounds that are all the same and, if so, moves them into
        /// LinkedLungSound and turns SoundsLinked on. Otherwise it turns linking off and empties
        /// the linked fields. Volumes are compared with nullable equality, so all-null volumes
        /// count as equal.
        /// </summary>
        internal void convertLungSoundLinking()
        {
            // First case: the four per-side sounds are equal and non-null, and the four per-side
            // volumes are equal. Example: all four sounds "Normal" with volume 5 everywhere leads
            // to linking with "Normal" and 5.
            if (LeftLungSound != null && LeftLungSound ==  LeftLungSoundPosterior && LeftLungSound == RightLungSound && LeftLungSound == RightLungSoundPosterior 
                && LeftLungSoundVolume == LeftLungSoundVolumePosterior && LeftLungSoundVolume == RightLungSoundVolume && LeftLungSoundVolume == RightLungSoundVolumePosterior)
            {
                // Turning SoundsLinked on also turns presets off and clears all sixteen position
                // fields, but only if it was off before. LeftLungSound is not touched by that
                // setter, so it is still readable on the next line.
                SoundsLinked = true;
                // The linked values are copied before the per-side fields are cleared just below.
                // Reversing the order would copy nulls.
                LinkedLungSound = LeftLungSound;
                LinkedLungSoundVolume = LeftLungSoundVolume;

                LeftLungSound = RightLungSound = LeftLungSoundPosterior = RightLungSoundPosterior = null;
                LeftLungSoundVolume = RightLungSoundVolume = LeftLungSoundVolumePosterior = RightLungSoundVolumePosterior = null;

            }
            else if(LeftLungSound != null 
                && LeftLungSound == LungSoundLeftAnteriorLower && LeftLungSound == LungSoundLeftAnteriorUpper && LeftLungSound == LungSoundLeftPosteriorLower && LeftLungSound == LungSoundLeftPosteriorUpper
                && LeftLungSoundVolume == LungSoundVolumeLeftAnteriorLower && LeftLungSoundVolume == LungSoundVolumeLeftAnteriorUpper && LeftLungSoundVolume == LungSoundVolumeLeftPosteriorLower && LeftLungSoundVolume == LungSoundVolumeLeftPosteriorUpper
                && RightLungSound == LungSoundRightAnteriorLower && RightLungSound == LungSoundRightAnteriorUpper && RightLungSound == LungSoundRightPosteriorLower && RightLungSound == LungSoundRightPosteriorUpper
                && RightLungSoundVolume == LungSoundVolumeRightAnteriorLower && RightLungSoundVolume == LungSoundVolumeRightAnteriorUpper && RightLungSoundVolume == LungSoundVolumeRightPosteriorLower && RightLungSoundVolume == LungSoundVolumeRightPosteriorUpper
                )
            {
                // Second case: every left position matches LeftLungSound, and every right position
                // matches RightLungSound, with volumes matched the same way. The two sides may
                // differ, and the linked values are taken from the left side.
                SoundsLinked = true;
                LinkedLungSound = LeftLungSound;
                LinkedLungSoundVolume = LeftLungSoundVolume;

                LeftLungSound = RightLungSound = LeftLungSoundPosterior = RightLungSoundPosterior = null;
                LeftLungSoundVolume = RightLungSoundVolume = LeftLungSoundVolumePosterior = RightLungSoundVolumePosterior = null;

                // The position fields are cleared here explicitly, because SoundsLinked's setter
                // clears them only when the value actually changes from false to true.
                LungSoundLeftPosteriorUpper = LungSoundLeftPosteriorLower = LungSoundLeftAnteriorUpper = LungSoundLeftAnteriorLower = LungSoundRightPosteriorUpper = LungSoundRightPosteriorLower = LungSoundRightAnteriorUpper = LungSoundRightAnteriorLower = null;
                LungSoundVolumeLeftPosteriorUpper = LungSoundVolumeLeftPosteriorLower = LungSoundVolumeLeftAnteriorUpper = LungSoundVolumeLeftAnteriorLower =  LungSoundVolumeRightPosteriorUpper = LungSoundVolumeRightPosteriorLower = LungSoundVolumeRightAnteriorUpper = LungSoundVolumeRightAnteriorLower = null;
            }
            else
            {
                // No match: linking is turned off and the linked sound and volume are emptied. The
                // per-side and position fields are left as they were.
                SoundsLinked = false;
                LinkedLungSound = null;
                LinkedLungSoundVolume = null;
            }
        }

        /// <summary>
        /// Trims fields just before the state is committed: it drops per-side lung sounds while
        /// linked, copies the left sound to the right when the feature links lungs, and drops
        /// pulses the pulse config has no values for.
        /// </summary>
        internal void BeforeCommit()
        {
            // While SoundsLinked is on, only LinkedLungSound and its volume carry lung sound data,
            // so the four per-side sounds and volumes are cleared.
            if (SoundsLinked)
            {
                LeftLungSound = RightLungSound = LeftLungSoundPosterior = RightLungSoundPosterior = null;
                LeftLungSoundVolume = RightLungSoundVolume = LeftLungSoundVolumePosterior = RightLungSoundVolumePosterior = null;
            }
            // Runs after the clearing above, so when SoundsLinked is on, LeftLungSound is already
            // null and nothing is copied. Only the sound is copied, not the volume.
            if (LungSoundsLinked && !string.IsNullOrEmpty(LeftLungSound))
            {
                RightLungSound = LeftLungSound;
            }
            // Central and peripheral pulses are cleared when the pulse config lists no values for
            // them, whatever OverridePulse says.
            if (FeatureManager.Instance.GetPulseConfig().CentralValues == null)
                PulseCentral = null;
            if (FeatureManager.Instance.GetPulseConfig().PeripheralValues == null)
                PulsePeripheral = null;
        }

        /// <summary>
        /// Comes from the feature configuration, not from SoundsLinked, and is read on every
        /// access.
        /// </summary>
        public bool LungSoundsLinked => FeatureManager.Instance.AreLungSoundsLinked() ;
    }
}
