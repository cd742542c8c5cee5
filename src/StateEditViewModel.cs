using System;
using System.Collections.Generic;
using System.Linq;
using Caliburn.Micro;
using VS2ThemeEditor.Model;
using System.ComponentModel;
using System.Reflection;

namespace VS2ThemeEditor
{
    /// <summary>
    /// Edits a clone of one State. The original changes only in Commit, which copies every property
    /// back, or in UnSet, which clears just the named parameters. Cancel leaves it untouched.
    /// </summary>
    public class StateEditViewModel : Screen
    {
        private List<string> _params;
        private State _origState;
        private State _state;
        private List<string> _availableVocalSounds;
        private List<Extrasystole> _availableExtrasystoles;
        private int _sliderMin;
        private int _sliderMax;
        private int _sliderLargeMove;
        private List<double> _sliderValues;
        private string _hrText;
        private string _hrLabel;
        private bool _hasAmplitude;
        private bool _showWeakPulseStrength;
        private bool _showStrongPulseStrength;
        private List<double> _centralPulseValues;
        private List<double> _peripheralPulseValues;
        private bool _showBlockage;
        private bool _showPartialBlockage;
        private bool _showAirwayOpen;
        private bool _showAirwayClosed;
        private bool _showTongueFallback;
        private bool _showCyanosis;
        private bool _showNormalTongueEdema;  
        private bool _showMediumTongueEdema;
        private bool _showMaxTongueEdema;

        public State CurrentState
        {
            get { return _state; }
            // Every state assigned here gets StateValueChanged subscribed, so HR and etCO2 edits
            // refresh HRText, the AV block ratio and the etCO2 truncation.
            set { _state = value; NotifyOfPropertyChange(() => CurrentState);
                if (_state != null)
                {
                        _state.PropertyChanged += new PropertyChangedEventHandler(StateValueChanged);
                }
            }
        }

        public List<string> AvailableVocalSounds
        {
            get { return _availableVocalSounds; }
            set { 
                _availableVocalSounds = value;
                NotifyOfPropertyChange(() => AvailableVocalSounds);
            }
        }

        public List<Extrasystole> AvailableExtrasystoles
        {
            get { return _availableExtrasystoles; }
            set
            {
                _availableExtrasystoles = value;
                NotifyOfPropertyChange(() => AvailableExtrasystoles);
                NotifyOfPropertyChange(() => ExtrasystolesEnabled);
            }
        }

        public bool ExtrasystolesEnabled
        {
            get
            {
                // False when the rhythm's extrasystole list is null or empty. The
                // AvailableExtrasystoles setter raises this property's change too.
                return (AvailableExtrasystoles != null && AvailableExtrasystoles.Count > 0);
            }
        }

        public int SliderMin
        {
            get { return _sliderMin; }
            set
            {
                _sliderMin = value;
                NotifyOfPropertyChange(() => SliderMin);
            }
        }
        public int SliderMax
        {
            get { return _sliderMax; }
            set
            {
                _sliderMax = value;
                NotifyOfPropertyChange(() => SliderMax);
            }
        }
        public int SliderLargeMove
        {
            get { return _sliderLargeMove; }
            set
            {
                _sliderLargeMove = value;
                NotifyOfPropertyChange(() => SliderLargeMove);
            }
        }
        public List<double> SliderValues
        {
            get { return _sliderValues; }
            set
            {
                _sliderValues = value;
                NotifyOfPropertyChange(() => SliderValues);
            }
        }

        public string HRText
        {
            get { return _hrText; }
            set
            {
                _hrText = value;
                NotifyOfPropertyChange(() => HRText);
            }
        }
        public string HRLabel
        {
            get { return _hrLabel; }
            set
            {
                _hrLabel = value;
                NotifyOfPropertyChange(() => HRLabel);
            }
        }
        public bool HasAmplitude
        {
            get { return _hasAmplitude; }
            set
            {
                _hasAmplitude = value;
                NotifyOfPropertyChange(() => HasAmplitude);
            }
        }

        public bool ShowWeakPulseStrength
        {
            get { return _showWeakPulseStrength; }
            set
            {
                _showWeakPulseStrength = value;
                NotifyOfPropertyChange(() => ShowWeakPulseStrength);
            }
        }
        public bool ShowStrongPulseStrength
        {
            get { return _showStrongPulseStrength; }
            set
            {
                _showStrongPulseStrength = value;
                NotifyOfPropertyChange(() => ShowStrongPulseStrength);
            }
        }
        public List<double> CentralPulseValues
        {
            get { return _centralPulseValues; }
            set
            {
                _centralPulseValues = value;
                NotifyOfPropertyChange(() => CentralPulseValues);
            }
        }
        public List<double> PeripheralPulseValues
        {
            get { return _peripheralPulseValues; }
            set
            {
                _peripheralPulseValues = value;
                NotifyOfPropertyChange(() => PeripheralPulseValues);
            }
        }

        public bool ShowBlockage
        {
            get { return _showBlockage; }
            set
            {
                _showBlockage = value;
                NotifyOfPropertyChange(() => ShowBlockage);
            }
        }
        public bool ShowPartialBlockage
        {
            get { return _showPartialBlockage; }
            set
            {
                _showPartialBlockage = value;
                NotifyOfPropertyChange(() => ShowPartialBlockage);
            }
        }
        public bool ShowAirwayOpen
        {
            get { return _showAirwayOpen; }
            set
            {
                _showAirwayOpen = value;
                NotifyOfPropertyChange(() => ShowAirwayOpen);
            }
        }
        public bool ShowAirwayClosed
        {
            get { return _showAirwayClosed; }
            set
            {
                _showAirwayClosed = value;
                NotifyOfPropertyChange(() => ShowAirwayClosed);
            }
        }
        public bool ShowTongueFallback
        {
            get { return _showTongueFallback; }
            set
            {
                _showTongueFallback = value;
                NotifyOfPropertyChange(() => ShowTongueFallback);
            }
        }

        public bool ShowCyanosis
        {
            get { return _showCyanosis; }
            set
            {
                _showCyanosis = value;
                NotifyOfPropertyChange(() => ShowCyanosis);
            }
        }

        public bool ShowNormalTongueEdema
        {
            get { return _showNormalTongueEdema; }
            set
            {
                _showNormalTongueEdema = value;
                NotifyOfPropertyChange(() => ShowNormalTongueEdema);
            }
        }

        public bool ShowMediumTongueEdema
        {
            get { return _showMediumTongueEdema; }
            set
            {
                _showMediumTongueEdema = value;
                NotifyOfPropertyChange(() => ShowMediumTongueEdema);
            }
        }

        public bool ShowMaxTongueEdema
        {
            get { return _showMaxTongueEdema; }
            set
            {
                _showMaxTongueEdema = value;
                NotifyOfPropertyChange(() => ShowMaxTongueEdema);
            }
        }

        public List<string> BowelSounds
        {
            get { return FeatureManager.Instance.BowelSounds; }
        }

        public List<string> HeartSounds
        {
            get { return FeatureManager.Instance.HeartSounds; }
        }

        public List<string> LungSounds
        {
            get { return FeatureManager.Instance.LungSounds; }
        }

        public List<string> VocalSounds
        {
            get { return FeatureManager.Instance.VocalSounds; }
        }

        /// <summary>
        /// Only the first parameter matched in the chain below sets up its section, so with both
        /// TheECG and SpO2 the cyanosis option stays off. Pulse options are set for every parameter
        /// list.
        /// </summary>
        public StateEditViewModel(State theState, List<string> parameters)
        {
            // This runs on the original before cloning, so both the clone and the original hold
            // the converted tongue fallback values.
            if (parameters.Contains("AirwayObstruction"))
            {
                //need to make sure we have our tongue fallback values for editing
                theState.convertTongueFallbackStateToShowing();
            }
            _params = parameters;
            _origState = theState;
            CurrentState = _origState.Clone();
            //with HR being the default value, make sure it displays for a new state correctly
            CurrentState.HR = 0;
            CurrentState.HR = _origState.HR;
            if (parameters.Contains("TheECG"))
            {
                if (CurrentState.TheECG == null)
                {
                    // A state without an ECG starts as plain Sinus with no extrasystole,
                    // artifacts, block ratio or PEA.
                    CurrentState.TheECG = new ECG() { ACArtifacts = false, AVBlockRatio = 0, Extrasystole = 0, ExtrasystoleFrequency = 0, MuscularArtifacts = false, Rhythm = "Sinus" , VFAmplitude = 0, PEA = false };
                    CurrentState.HR = FeatureManager.Instance.GetConfigForRhythm("Sinus").RateMin;
                }
                // RhythmChanged replaces HR with the rhythm's default rate, stored amplitude, or
                // lowest step or ratio rate; a stored ECG's HR is put back below.
                RhythmChanged();
            }
            else if (parameters.Contains("HR"))
            {
                if (CurrentState.TheECG == null)
                {
                    //set the clamp for the slider
                    SliderMin = FeatureManager.Instance.GetConfigForRhythm("Sinus").RateMin;
                    // Without an ECG the HR slider uses the Sinus rate range.
                    SliderMax = FeatureManager.Instance.GetConfigForRhythm("Sinus").RateMax;
                    StateValueChanged(null, null);
                }
                else
                {
                    // An existing ECG drives the slider range, so HR-only editing still follows
                    // the rhythm.
                    RhythmChanged();
                }
            }
            else if (parameters.Contains("SpO2"))
            {
                ShowCyanosis = FeatureManager.Instance.GetCyanosisOnSpO2Config();
            }
            else if (parameters.Contains("AirwayObstruction"))
            {
                ShowTongueFallback = FeatureManager.Instance.GetAirwayObstructionConfig().TongueFallback;
                ShowAirwayClosed = FeatureManager.Instance.GetAirwayObstructionConfig().AirwayClosed;
                ShowAirwayOpen = FeatureManager.Instance.GetAirwayObstructionConfig().AirwayOpen;
                ShowBlockage = FeatureManager.Instance.GetAirwayObstructionConfig().Blockage;
                ShowPartialBlockage = FeatureManager.Instance.GetAirwayObstructionConfig().PartialBlockage;
            }
            else if (parameters.Contains("TongueEdema"))
            {
                ShowNormalTongueEdema = FeatureManager.Instance.GetTongueEdemaValues().Contains(TongueEdemaValues.Normal);
                ShowMediumTongueEdema = FeatureManager.Instance.GetTongueEdemaValues().Contains(TongueEdemaValues.Medium);
                ShowMaxTongueEdema = FeatureManager.Instance.GetTongueEdemaValues().Contains(TongueEdemaValues.Max);
            }
            // Opening a page keeps the stored rate of an existing ECG; for an amplitude rhythm HR
            // holds the amplitude that RhythmChanged loaded.
            if (_origState.TheECG != null && _origState.HR.HasValue && !HasAmplitude) CurrentState.HR = _origState.HR;
            // A value of 3 in either pulse list enables the strong option and 1 the weak one. A
            // null list counts as not containing the value.
            ShowStrongPulseStrength = ((FeatureManager.Instance.GetPulseConfig().CentralValues?.Contains(3d) ?? false) || (FeatureManager.Instance.GetPulseConfig().PeripheralValues?.Contains(3d) ?? false));
            ShowWeakPulseStrength = ((FeatureManager.Instance.GetPulseConfig().CentralValues?.Contains(1d) ?? false) || (FeatureManager.Instance.GetPulseConfig().PeripheralValues?.Contains(1d) ?? false));
            CentralPulseValues = FeatureManager.Instance.GetPulseConfig().CentralValues;
            PeripheralPulseValues = FeatureManager.Instance.GetPulseConfig().PeripheralValues;
        }

        public StateEditViewModel(State theState, List<string> availableVocalSounds, List<string> parameters)
            : this(theState, parameters)
        {
            // Same setup as the main constructor, then the vocal sound choices are set.
            AvailableVocalSounds = availableVocalSounds;
        }

        /// <summary>
        /// Reconfigures the HR slider and extrasystole choices for CurrentState.TheECG.Rhythm, and
        /// TheECG must be non-null. HR is reset on every call, so a value picked before a rhythm
        /// change is lost.
        /// </summary>
        public void RhythmChanged()
        {
            ECGConfig rhythmConfig = FeatureManager.Instance.GetConfigForRhythm(CurrentState.TheECG.Rhythm);
            AvailableExtrasystoles = rhythmConfig.Extrasystoles;
            // The range and fixed branches keep this default. The amplitude, steps and ratios
            // branches may overwrite it.
            CurrentState.HR = rhythmConfig.DefaultRate;
           
            //set the extrasystole to None if no extrasystoles are available
            if (AvailableExtrasystoles == null || AvailableExtrasystoles.Count == 0)
            {
                CurrentState.TheECG.Extrasystole = 0;
            }

            //need to set PEA false when changing to Asystole
            if (CurrentState.TheECG.Rhythm == "Asystole")
            {
                CurrentState.TheECG.PEA = false;
            }
            
             // These are the defaults for every rate type; only the amplitude branch turns
             // HasAmplitude on.
             HRLabel = "HR";
             HasAmplitude = false;
            
            if (rhythmConfig.RateType == HeartRateTypes.RATE_VARIABLE)
            {
                SliderMax = rhythmConfig.RateMax;
                SliderMin = rhythmConfig.RateMin;
                SliderValues = null;
                SliderLargeMove = 10;
                //should already have a valid value here, so just let it be
            }
            else if (rhythmConfig.RateType == HeartRateTypes.RATE_FIXED)
            {
                // Min equals max, so the slider cannot move off the fixed rate.
                SliderMax = rhythmConfig.FixedRate;
                SliderMin = rhythmConfig.FixedRate;
                SliderValues = null;
                SliderLargeMove = 10;
                //should already have a valid value here, so just let it be
            }
            //need a special case for VF Coarse and VF Fine with amplitude
            else if (rhythmConfig.RateType == HeartRateTypes.RATE_AMPLITUDE)
            {
                // For amplitude rhythms the slider edits amplitude, held in HR while the dialog is
                // open; Commit moves it into VFAmplitude.
                SliderMax = rhythmConfig.AmplitudeMax;
                SliderMin = rhythmConfig.AmplitudeMin;
                SliderValues = null;
                SliderLargeMove = 10;
                HRLabel = "HR";
                HasAmplitude = true;
                if (FeatureManager.Instance.GetConfigForRhythm(CurrentState.TheECG.Rhythm).RateType == HeartRateTypes.RATE_AMPLITUDE)
                {
                    if (_params.Contains("TheECG"))
                    {
                        //convert from HR in local state
                        CurrentState.HR = CurrentState.TheECG.VFAmplitude;
                        if (CurrentState.HR < SliderMin)
                        {
                            CurrentState.HR = SliderMin;
                        }
                    }
                    else if (_params.Contains("HR"))
                    {
                        // When only HR is being edited, the amplitude slider is pinned to 0..0.
                        SliderMin = 0;
                        SliderMax = 0;
                    }
                }
            }
            else if (rhythmConfig.RateType == HeartRateTypes.RATE_STEPS)
            {
                // Rates must be non-empty and ascending, because the first and last entries are
                // taken as the ends. Fractional rates are truncated.
                SliderMax = (int)rhythmConfig.Rates[rhythmConfig.Rates.Count - 1];
                SliderMin = (int)rhythmConfig.Rates[0];
                SliderValues = rhythmConfig.Rates;
                //slider movement is half of the maximum step size, plus 1
                int maxStep = 0;
                // Finds the largest gap between neighbouring steps. For example, rates 30, 40, 60
                // give gaps 10 and 20, so maxStep is 20 and SliderLargeMove is 20 / 2 + 1 = 11. A
                // single step gives a large move of 1.
                for(int i = rhythmConfig.Rates.Count-1; i > 0; i--)
                {
                    maxStep = (int) Math.Max(maxStep, rhythmConfig.Rates[i] - rhythmConfig.Rates[i - 1]);
                }
                SliderLargeMove = (maxStep / 2 ) + 1;
                // HR starts on the lowest step.
                CurrentState.HR = SliderMin;
            }
            else if (rhythmConfig.RateType == HeartRateTypes.RATE_RATIOS)
            {
                //calculate the rates from the items in ratios
                SliderMin = rhythmConfig.Ratios[0].Rate;
                // Ratios must be non-empty and ordered by Rate ascending.
                SliderMax = rhythmConfig.Ratios[rhythmConfig.Ratios.Count - 1].Rate;
                SliderValues = rhythmConfig.Ratios.Select(r => (double) r.Rate).ToList();
                // This uses the same large-move rule as steps. For example, rates 40, 50, 75 give
                // gaps 10 and 25, so SliderLargeMove is 25 / 2 + 1 = 13.
                int maxStep = 0;
                for (int i = rhythmConfig.Ratios.Count - 1; i > 0; i--)
                {
                    maxStep = Math.Max(maxStep, rhythmConfig.Ratios[i].Rate - rhythmConfig.Ratios[i - 1].Rate);
                }
                SliderLargeMove = (maxStep / 2) + 1;
                // Starting on the lowest ratio rate keeps HR matching a ratio entry, which
                // StateValueChanged relies on.
                CurrentState.HR = SliderMin;   
            }

            //fix up our HRText as well
            StateValueChanged(null, new PropertyChangedEventArgs("HR"));
        }

        /// <summary>
        /// Handles only HR and etCO2 changes. Null args, as passed from the constructor, do
        /// nothing.
        /// </summary>
        public void StateValueChanged(object sender, PropertyChangedEventArgs args)
        {
            if (args != null)
            {
                if (args.PropertyName == "HR")
                {
                    // Without an ECG, the Sinus configuration decides how HR is shown.
                    ECGConfig rhythmConfig = CurrentState.TheECG == null? FeatureManager.Instance.GetConfigForRhythm("Sinus") : FeatureManager.Instance.GetConfigForRhythm(CurrentState.TheECG.Rhythm);
                    //just in case it's an AV Ratio, show the ratio description
                    if (rhythmConfig.RateType == HeartRateTypes.RATE_RATIOS)
                    {
                        // HR must equal one ratio's Rate exactly, because the matched entry is
                        // used on the next lines.
                        AVBlockRatio curRatio = rhythmConfig.Ratios.Where(r => r.Rate == CurrentState.HR).FirstOrDefault();
                        // The text has two lines: the rate, then the ratio text in parentheses.
                        HRText = CurrentState.HR.ToString() + "\n(" + curRatio.Text + ")";
                        //the HR really should get the value from the ratio
                        if (CurrentState != null && CurrentState.TheECG != null)
                        {
                            // The stored block ratio follows the HR slider, truncated to int.
                            CurrentState.TheECG.AVBlockRatio = (int) curRatio.Ratio;
                        }
                    }
                    else
                    {
                        //unset the ratio
                        if (CurrentState != null && CurrentState.TheECG != null)
                        {
                            // Other rate types clear the ratio, so no value from an earlier AV
                            // block rhythm stays behind.
                            CurrentState.TheECG.AVBlockRatio = null;
                        }
                        HRText = CurrentState.HR.ToString();
                    }
                }
                else if (args.PropertyName == "etCO2")
                {
                    //we're currently not using decimals on etCO2, so chop off the decimals on the current value if they originally got in there from a previous state
                    if (CurrentState.etCO2.HasValue)
                    {
                        // Truncates toward zero, so 35.7 becomes 35.
                        CurrentState.etCO2 = (int) CurrentState.etCO2.Value;
                    }
                }
            }
        }

        public void Commit()
        {
            //we were overriding HR with the VF value for storing, but now we want to use VFAmplitude on its own
            if (_params.Contains("TheECG"))
            {
                if (CurrentState.TheECG != null)
                {
                    // For amplitude rhythms the slider value held in HR moves into VFAmplitude.
                    // Other rhythms get VFAmplitude null, so no earlier amplitude is stored.
                    if (FeatureManager.Instance.GetConfigForRhythm(CurrentState.TheECG.Rhythm).RateType == HeartRateTypes.RATE_AMPLITUDE)
                    {
                        CurrentState.TheECG.VFAmplitude = CurrentState.HR;
                        //we also need to set HR to zero to avoid the validation error of zero HR and no ECG
                        CurrentState.HR = 0;
                    }
                    else
                    {
                        CurrentState.TheECG.VFAmplitude = null;
                    }
                }
            }
            
            // Cleanup, copying and closing happen only while the screen is active.
            if (IsActive)
            {
                //run our cleanup before copying for commit
                CurrentState.BeforeCommit();
                // Unlinked first, so the copied temperatures do not move each other; TempLinked is
                // copied after them.
                _origState.TempLinked = false;
                //we want to copy everything, even if that means removing data from our original state
                CopyProperties(CurrentState, _origState);
                TryCloseAsync();
            }
        }

        public void Cancel()
        {
            if (IsActive)
            {
                TryCloseAsync();
            }
        }

        /// <summary>
        /// Clears on the original state each property named in the parameter list, then closes
        /// without copying the clone. Names that match no property are skipped.
        /// </summary>
        public void UnSet()
        {
            if (IsActive)
            {
                if (_params.Count > 0)
                {
                    foreach (string p in _params)
                    {
                        var propInfo = _origState.GetType().GetProperty(p);
                        if (null != propInfo)
                        {
                            // && binds tighter than ||, so any Nullable<T> or any class type,
                            // strings included, is set to null. A bool becomes false and other
                            // value types get a boxed int 0.
                            if (propInfo.PropertyType.IsGenericType && propInfo.PropertyType.GetGenericTypeDefinition() == typeof(Nullable<>) || propInfo.PropertyType.IsClass)
                            {
                                propInfo.SetValue(_origState, null, null);
                            }
                            else if (propInfo.PropertyType == typeof(bool))
                            {
                                propInfo.SetValue(_origState, false, null);
                            }
                            else
                            {
                                propInfo.SetValue(_origState, 0, null);
                            }
                        }
                    }
                }
                TryCloseAsync();
            }
        }


        /// <summary>
        /// Copies public properties matched by name on Dest's runtime type. Same-typed values are
        /// assigned as they are, so reference values end up shared between source and destination.
        /// Read-only destination properties are skipped.
        /// </summary>
        public static void CopyProperties<T, Q>(T Src, Q Dest) where T :new() where Q :new() //src can be derived from dest
        {
            //Get List of the Source Property of the class T
            var sourceProps = Src.GetType().GetProperties();

            //Traverse theough all properties of the source
            foreach (var sProp in sourceProps)
            {
                //Get the Property Info of the destination using the Property name of the source
                PropertyInfo dProp = Dest.GetType().GetProperty(sProp.Name);
                //If the two property types are primitive and same type then simply copy the value from temp variable to destination
                object tempValue = null;
                if (dProp != null)
                {
                    // Enums are copied via their int value. The source value must be a non-null
                    // int or int-based enum, or the unboxing throws.
                    if (dProp.PropertyType.BaseType == typeof(Enum))
                    {
                        //Get the Value of the property in a variable Tempvalue
                        tempValue = (int)sProp.GetValue(Src, null);
                        if (dProp.CanWrite)
                            dProp.SetValue(Dest, tempValue, null);
                    }
                    else if (dProp.PropertyType == sProp.PropertyType)
                    {
                        //Get the Value of the property in a variable Tempvalue
                        tempValue = sProp.GetValue(Src, null);
                        if(dProp.CanWrite)
                            dProp.SetValue(Dest, tempValue, null);
                    }
                    //Else If the two Property Types are not the same
                    //But the property type is different and they are class types (nested class as property)
                     //run recursion via CopyProperties
                    
                    else if (dProp.PropertyType != sProp.PropertyType && !(dProp.PropertyType.IsValueType || dProp.PropertyType.IsPrimitive) && sProp.GetValue(Src, null) != null)
                    {
                        //Create a new sub-Object
                        var destinationSubProperty = Activator.CreateInstance(dProp.PropertyType);
                        //Get the value from the source class
                        tempValue = sProp.GetValue(Src, null);
                        //Recursion back into the CopyProperties method as we are required to traverse thorugh the properties again
                        CopyProperties(tempValue, destinationSubProperty);
                        //Set the value of the sub-object
                        if (dProp.CanWrite)
                            dProp.SetValue(Dest, destinationSubProperty, null);

                    }
                }
            }
        }
    }
}
