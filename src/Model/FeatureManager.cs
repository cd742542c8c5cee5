/*
 * Answers which editor features, sound names, slider ranges and option sets apply to the simulator
 * type stored in one shared instance. Callers set SimulatorType on FeatureManager.Instance and
 * then query; every other member reads that integer, so changing it changes all later answers. For
 * an unlisted type the sound-list members return null, GetTongueEdemaValues returns an empty list,
 * and the config methods return structs whose members keep their defaults. GetConfigForRhythm also
 * consults IsInfant, so the same rhythm yields different limits for infant types. Each call builds
 * fresh lists, so a caller may modify a returned list without affecting later calls.
 */
using System;
using System.Collections.Generic;
using System.Linq;

namespace VS2ThemeEditor.Model
{
    public sealed class FeatureManager
    {
        //************************************************
        #region singleton

        private static readonly FeatureManager instance = new FeatureManager();

        /// <summary>
        /// Private, so the static field initializer creates the only object and every caller shares
        /// one SimulatorType.
        /// </summary>
        private FeatureManager()
        {
        }

        /// <summary>
        /// Returns the same object on every call; it is created once by the static initializer, so
        /// no lock is used here.
        /// </summary>
        public static FeatureManager Instance
        {
            get
            {
                return instance;
            }
        }

        #endregion

        //************************************************
        #region simulator type

        private int _simulatorType;

        /// <summary>
        /// Not validated, so any integer is accepted. A value missing from a given switch gets that
        /// member's default answer; for example, 0 gives null sound lists and false for every
        /// feature gated by a list.
        /// </summary>
        public int SimulatorType
        {
            get { return _simulatorType; }
            // Setting raises no notification, so code that kept earlier answers has to query again
            // after a change.
            set { _simulatorType = value; }
        }
        #endregion

        //************************************************
        #region SOUND LIBRARIES

        public List<string> BowelSounds
        {
            get
            {
                // Two vocabularies. The basic five names go to the first group, and types 3, 5, 22
                // and 150 get those five plus three fetal entries. Any other type gets null.
                switch (_simulatorType)
                {
                    case 1:
                    case 2:
                    case 4:
                    case 6:
                    case 8:
                    case 14:
                    case 16:
                    case 20:
                    case 21:
                        return new List<string> { "Normal", "Borborygmus", "Hyperactive", "Hypoactive", "No sound" };
                    case 3:
                    case 5:
                    case 22:
                    case 150:
                        return new List<string> { "Normal", "Borborygmus", "Hyperactive", "Hypoactive", "No sound", "Fetal Normal 140 BPM", "Fetal Tachy 200 BPM", "Fetal Brady 100 BPM" };
                    default:
                        return null;
                }
            }
        }

        public List<string> VocalSounds
        {
            get
            {
                // Three vocabularies: one seven-entry list for the first group, a different
                // seven-entry list for 8, 30, 100 and 101, and a three-entry subset of the latter
                // for 50. Other types get null.
                switch (_simulatorType)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 6:
                    case 14:
                    case 16:
                    case 20:
                    case 21:
                    case 22:
                    case 23:
                    case 32:
                    case 150:
                        return new List<string> { "Yes", "No", "Coughing", "Moaning", "SOB breathing", "Vomiting", "Screaming" };
                    case 8:
                    case 30:
                    case 100:
                    case 101:
                        return new List<string> { "Cough", "Weakcry", "Strongcry", "Grunt", "Screaming", "Hiccup", "Content" };
                    case 50:
                        return new List<string> { "Weakcry", "Grunt", "Content" };
                    default:
                        return null;
                }
            }
        }

        public List<string> HeartSounds
        {
            get
            {
                // List length differs per group, from six names for 101 to twelve for 3. Positions
                // are not comparable across groups: "Systolic murmur" is at index 5 for type 1 but
                // at index 3 for type 6.
                switch (_simulatorType)
                {
                    case 1:
                    case 2:
                    case 4:
                    case 5:
                    case 14:
                    case 20:
                    case 22:
                    case 32:
                    case 150:
                        return new List<string> { "Normal", "Aortic stenosis", "Austin Flint murmur", "Friction rub", "Mitral valve prolapse", "Systolic murmur", "Diastolic murmur", "Open snap 70ms" };
                    case 3:
                        return new List<string> { "Normal", "Aortic stenosis", "Austin Flint murmur", "Friction rub", "Mitral valve prolapse", "Systolic murmur", "Diastolic murmur", "Open snap 70ms", "Stills Murmur", "Atrial Septal Defect", "Ventricular Septal Defect", "Pulmonary Stenosis" };
                    case 6:
                    case 16:
                    case 21:
                        return new List<string> { "Normal", "Aortic stenosis", "Austin Flint murmur", "Systolic murmur", "Stills Murmur", "Atrial Septal Defect", "Ventricular Septal Defect"};
                    case 8:
                    case 30:
                    case 50:
                        return new List<string> { "Normal", "Aortic stenosis", "Austin Flint murmur", "Systolic murmur", "Stills Murmur", "Atrial Septal Defect", "Ventricular Septal Defect", "Pulmonary Stenosis"};
                    case 101:
                        return new List<string> { "Normal", "Aortic stenosis", "Systolic murmur", "Atrial Septal Defect", "Ventricular Septal Defect", "Pulmonary Stenosis" };
                    case 100:
                        return new List<string> { "Normal", "Aortic stenosis", "Early systolic murmur", "Holosystolic murmur", "Diastolic murmur", "Continuous murmur", "Gallop", "Ventricular Septal Defect", "Atrial Septal Defect", "Pulmonary Stenosis" };
                    default:
                        return null;
                }
            }
        }

        public List<string> LungSounds
        {
            get
            {
                // Type 101 gets a five-name subset. In the first group the pleural rub entry is
                // fourth, while the 6/16/21 and 100 groups put it last, so positions again differ
                // between groups.
                switch (_simulatorType)
                {
                    case 1:
                    case 2:
                    case 3:
                    case 4:
                    case 5:
                    case 14:
                    case 20:
                    case 22:
                    case 32:
                    case 150:
                            return new List<string> { "Normal", "Coarse crackles", "Fine crackles", "Pleural rub", "Pneumonia", "Rhonchi", "Stridor", "Wheezes" };
                    case 6:
                    case 16:
                    case 21:
                        return new List<string> { "Normal", "Coarse crackles", "Fine crackles", "Pneumonia", "Rhonchi", "Stridor", "Wheezes", "Pleural Rub" };
                    case 8:
                    case 30:
                    case 50:
                        return new List<string> { "Normal", "Coarse crackles", "Fine crackles", "Pneumonia", "Rhonchi", "Stridor", "Wheezes" };
                    case 101:
                        return new List<string> { "Normal", "Coarse crackles", "Rhonchi", "Stridor", "Wheezes" };
                    case 100:
                        return new List<string> { "Normal", "Coarse crackles", "Fine crackles", "Pneumonia", "Rhonchi", "Stridor", "Wheezes", "Pleural Rub" };
                    default:
                        return null;
                }
            }
        }
        #endregion

        //************************************************
        #region FEATURE AVAILABILITY

        public bool IsMainFeatureAvailable(MainFeatures feature)
        {
            // Eight base features return true for every type. Each remaining feature returns true
            // only when SimulatorType is in its list; for example, Pacing is true for type 23 and
            // false for type 3.
            switch (feature)
            {
                case MainFeatures.Rhythm:
                case MainFeatures.HR:
                case MainFeatures.SpO2:
                case MainFeatures.RR:
                case MainFeatures.BP:
                case MainFeatures.Temp:
                case MainFeatures.TransitionTime:
                case MainFeatures.AllNormal:
                    return true;
                case MainFeatures.Pacing:
                    // A new list is built on each call, and only Contains is used, so the order of
                    // numbers inside a list does not matter.
                    return (new List<int> { 1, 2, 4, 14, 6, 16, 21, 20, 23, 32, 100, 150 }).Contains(SimulatorType);
                case MainFeatures.AirwayObstruction:
                    return (new List<int> { 1, 20, 21, 22, 100 }).Contains(SimulatorType);
                case MainFeatures.BowelSound:
                    return (new List<int> { 1, 3, 4, 14, 5, 6, 16, 8, 21, 22, 150 }).Contains(SimulatorType);
                case MainFeatures.ChestRise:
                    return (new List<int> { 1, 20, 21, 22, 30, 100, 101, 150 }).Contains(SimulatorType);
                case MainFeatures.BreathingPattern:
                    return (new List<int> { 100 }).Contains(SimulatorType);
                case MainFeatures.ExhaleCO2:
                    return (new List<int> { 30 }).Contains(SimulatorType);
                case MainFeatures.Cyanosis:
                    return (new List<int> { 30, 50, 32 }).Contains(SimulatorType);
                case MainFeatures.HeartSound:
                    return (new List<int> { 1, 3, 4, 14, 5, 6, 16, 8, 30, 20, 21, 22, 50, 32, 100, 101, 150 }).Contains(SimulatorType);
                case MainFeatures.LungSound:
                    return (new List<int> { 1, 3, 4, 14, 5, 6, 16, 8, 30, 20, 21, 22, 50, 101 }).Contains(SimulatorType);
                case MainFeatures.LungSoundExtra:
                    return (new List<int> { 32 }).Contains(SimulatorType);
                case MainFeatures.LungSoundPresets:
                    return (new List<int> { 100, 150 }).Contains(SimulatorType);
                case MainFeatures.Korotkoff:
                    return (new List<int> { 1, 4, 14, 5, 30, 20, 21, 22, 32, 150 }).Contains(SimulatorType);
                case MainFeatures.MuscleTone:
                    return (new List<int> { 30, 100, 101 }).Contains(SimulatorType);
                case MainFeatures.PulmonaryResistance:
                    return (new List<int> { 30, 32 }).Contains(SimulatorType);
                case MainFeatures.Pulse:
                    return (new List<int> { 1, 4, 14, 2, 5, 30, 20, 23, 21, 22, 32, 100, 101, 150 }).Contains(SimulatorType);
                case MainFeatures.VocalSound:
                    return (new List<int> { 1, 3, 4, 14, 2, 5, 6, 16, 8, 30, 20, 21, 22, 23, 50, 32, 100, 101, 150 }).Contains(SimulatorType);
                case MainFeatures.TongueEdema:
                    return (new List<int> { 21, 22, 32, 100 }).Contains(SimulatorType);
                case MainFeatures.StomachDistension:
                    return (new List<int> { 21, 100, 101 }).Contains(SimulatorType);
                case MainFeatures.OpeningBreathsCount:
                    return (new List<int> { 101 }).Contains(SimulatorType);
                case MainFeatures.LungCompliance:
                    return (new List<int> { 100 }).Contains(SimulatorType);
                case MainFeatures.Seizure:
                    // Type 100 is listed here, but HasSeizure excludes it. As a result HasSeizure
                    // is true only for 21, while 100 answers true to HasHeadSeizure, HasEyeSeizure
                    // and HasMuscleToneArmSeizures.
                    return (new List<int> { 21, 100 }).Contains(SimulatorType);
                case MainFeatures.Compressor:
                    return (new List<int> { 21 }).Contains(SimulatorType);
                case MainFeatures.SilencePulses:
                    return (new List<int> { 30 }).Contains(SimulatorType);
                case MainFeatures.TongueFallback:
                    return (new List<int> { 32, 100 }).Contains(SimulatorType);
                case MainFeatures.CyanosisThreshold:
                    return (new List<int> { 32 }).Contains(SimulatorType);
                case MainFeatures.Pneumothorax:
                    return (new List<int> { 32, 100 }).Contains(SimulatorType);
                case MainFeatures.Eyes:
                    return (new List<int> { 100, 150 }).Contains(SimulatorType);
                case MainFeatures.CapillaryRefill:
                    return (new List<int> { 100 }).Contains(SimulatorType);
                case MainFeatures.Fontanelle:
                    return (new List<int> { 100 }).Contains(SimulatorType);
                case MainFeatures.EnlargedLiver:
                    return (new List<int> { 100 }).Contains(SimulatorType);
                case MainFeatures.DifficultAirway:
                    return (new List<int> { 100 }).Contains(SimulatorType);
                default:
                    // A MainFeatures member with no case here returns true for every type until it
                    // is given one.
                    return true;
            }
        }

        public bool IsInfant()
        {
            // Five types count as infant. GetConfigForRhythm checks this to change several rate
            // limits, so adding a type here alters those limits too.
            return (new List<int> { 8, 30, 50, 100, 101 }).Contains(SimulatorType);
        }

        public bool AreLungSoundsLinked()
        {
            // Only type 50 answers true.
            return (new List<int> { 50 }).Contains(SimulatorType);
        }

        public bool HasExtendedStomachDistension
        {
            get
            {
                // Only 21 returns true; 100, 101 and every other type all return false.
                switch (SimulatorType)
                {
                    case 21:
                        return true;
                    case 100:
                    case 101:
                        return false;
                    default:
                        return false;
                }
            }
        }
        #endregion

        //************************************************
        #region TEXT SLIDER CONFIGS
        public bool HasMuscleToneArmSeizures()
        {
            return new List<int> { 100, 101 }.Contains(SimulatorType);
        }

        public bool HasSeizure()
        {
            // Seizure availability is limited to 21 and 100, and 100 is then excluded, so the
            // result is true only for 21; for 100 the result is false and for 22 it is false too.
            if (IsMainFeatureAvailable(MainFeatures.Seizure) && !(new List<int> { 100 }).Contains(SimulatorType))
            {
                return true;
            }
            return false;
        }

        public bool HasLimpHead()
        {
            return (new List<int> { 100 }).Contains(SimulatorType);
        }

        public bool HasHeadSeizure()
        {
            return (new List<int> { 100 }).Contains(SimulatorType);
        }

        public bool HasEyeSeizure()
        {
            return (new List<int> { 100 }).Contains(SimulatorType);
        }

        public bool HasPupils()
        {
            return (new List<int> { 100 }).Contains(SimulatorType);
        }

        public bool HasChestRiseExtended()
        {
            return (new List<int> { 100, 101 }).Contains(SimulatorType);
        }

        /// <summary>
        /// Together with HasChestRiseAltName this forms an exact complement on type 101: 101 has no
        /// off option and uses the alternate name, while every other type keeps the off option and
        /// the usual name.
        /// </summary>
        public bool HasChestRiseOff
        {
            get { return SimulatorType != 101; }
        }

        public bool HasChestRiseAltName
        {
            get { return SimulatorType == 101; }
        }

        public bool HasExtendedLungCompliance()
        {
            return (new List<int> { 100 }).Contains(SimulatorType);
        }

        public bool HasPulmonaryResistance()
        {
            // This list also includes 100, whereas the PulmonaryResistance case in
            // IsMainFeatureAvailable lists only 30 and 32, so the two answers differ for type 100.
            return (new List<int> { 30, 32, 100 }).Contains(SimulatorType);
        }

        public bool HasUmbilical()
        {
            return (new List<int> { 101 }).Contains(SimulatorType);
        }

        public bool HasExtendedBowelSounds()
        {
            return (new List<int> { 150 }).Contains(SimulatorType);
        }
        #endregion

        //************************************************
        #region SLIDER CONFIGS
        public ECGConfig GetConfigForRhythm(string rhythm)
        {
            // Rhythm names are matched exactly and case-sensitively. A null or unknown name falls
            // to default and gets the same fixed rate 0 as Asystole. Example: "Sinus" for an
            // infant type gives default 115 and range 20–320; for other types it gives default 80
            // and range 20–200.
            switch (rhythm)
            {
                case "Sinus":
                case "WPW":
                case "Hyperkalemic":
                case "Ischemia":
                case "Long QT":
                case "InfAMI":
                case "LBBB":
                case "RBBB":
                    // Five extrasystole choices starting with NORMAL. MULTI_PVC is not offered by
                    // any rhythm in this method.
                    return new ECGConfig
                    {
                        RateType = HeartRateTypes.RATE_VARIABLE,
                        DefaultRate = IsInfant() ? 115 : 80,
                        RateMin = 20,
                        RateMax = IsInfant() ? 320 : 200,
                        Extrasystoles = new List<Extrasystole>
                        {
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.NORMAL),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.PJC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.UNI_PVC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.RT_PVC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.COUP_PVC)
                        }
                    };
                // No Extrasystoles, so that member is null. Infant types get a floor of 90 instead
                // of 140 and a ceiling of 320 instead of 260, and both share the default of 180.
                case "AtrialTach":
                    return new ECGConfig
                    {
                        RateType = HeartRateTypes.RATE_VARIABLE,
                        DefaultRate = 180,
                        RateMin = IsInfant() ? 90 : 140,
                        RateMax = IsInfant() ? 320 : 260
                    };
                // Same limits as AtrialTach; only the default differs, 160 instead of 180.
                case "SVT":
                    return new ECGConfig
                    {
                        RateType = HeartRateTypes.RATE_VARIABLE,
                        DefaultRate = 160,
                        RateMin = IsInfant() ? 90 : 140,
                        RateMax = IsInfant() ? 320 : 260
                    };
                // Not infant-dependent, unlike the tachycardias above.
                case "JuncRhythm":
                    return new ECGConfig
                    {
                        RateType = HeartRateTypes.RATE_VARIABLE,
                        DefaultRate = 50,
                        RateMin = 40,
                        RateMax = 220
                    };
                case "AtrialFib":
                    return new ECGConfig
                    {
                        RateType = HeartRateTypes.RATE_VARIABLE,
                        DefaultRate = 160,
                        RateMin = 50,
                        RateMax = 240
                    };
                // Three allowed steps with the default 100 as the middle one. RateMin and RateMax
                // stay 0 and Extrasystoles stays null.
                case "AtrialFlutter":
                    return new ECGConfig
                    {
                        RateType = HeartRateTypes.RATE_STEPS,
                        DefaultRate = 100,
                        Rates = new List<double> { 75.0, 100.0, 150.0 }
                    };
                // Same extrasystole choices as Sinus, but with a fixed ceiling of 135 and no
                // infant variant.
                case "AV1":
                    return new ECGConfig
                    {
                        RateType = HeartRateTypes.RATE_VARIABLE,
                        DefaultRate = 80,
                        RateMin = 20,
                        RateMax = 135,
                        Extrasystoles = new List<Extrasystole>
                        {
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.NORMAL),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.PJC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.UNI_PVC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.RT_PVC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.COUP_PVC)
                        }
                    };
                case "AV2Type1":
                    // Three entries, each pairing a ratio constant with a rate and the display
                    // text. DefaultRate, RateMin and RateMax stay 0, and PJC is left out of the
                    // extrasystole choices.
                    return new ECGConfig
                    {
                        RateType = HeartRateTypes.RATE_RATIOS,
                        Ratios = new List<AVBlockRatio>
                        {
                            new AVBlockRatio { Ratio = AVBlockRatios.AVBLOCKRATIO1_3TO2, Rate = 50, Text = "3:2" },
                            new AVBlockRatio { Ratio = AVBlockRatios.AVBLOCKRATIO1_4TO3, Rate = 60, Text = "4:3" },
                            new AVBlockRatio { Ratio = AVBlockRatios.AVBLOCKRATIO1_5TO4, Rate = 65, Text = "5:4" }
                        },
                        Extrasystoles = new List<Extrasystole>
                        {
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.NORMAL),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.UNI_PVC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.RT_PVC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.COUP_PVC)
                        }
                    };
                // Same structure as AV2Type1 with its own ratio constants, rates 40, 55 and 60,
                // and the same four extrasystole choices.
                case "AV2Type2":
                    return new ECGConfig
                    {
                        RateType = HeartRateTypes.RATE_RATIOS,
                        Ratios = new List<AVBlockRatio>
                        {
                            new AVBlockRatio { Ratio = AVBlockRatios.AVBLOCKRATIO2_2TO1, Rate = 40, Text = "2:1" },
                            new AVBlockRatio { Ratio = AVBlockRatios.AVBLOCKRATIO2_4TO3_3TO2, Rate = 55, Text = "3:2" },
                            new AVBlockRatio { Ratio = AVBlockRatios.AVBLOCKRATIO2_4TO3, Rate = 60, Text = "4:3" }
                        },
                        Extrasystoles = new List<Extrasystole>
                        {
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.NORMAL),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.UNI_PVC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.RT_PVC),
                            Extrasystole.FromType(Extrasystole.ExtrasystoleType.COUP_PVC)
                        }
                    };
                // Infant range is 20–100, otherwise 10–50; the default 40 lies inside both.
                case "AV3":
                    return new ECGConfig
                    {
                        RateType = HeartRateTypes.RATE_VARIABLE,
                        DefaultRate = 40,
                        RateMin = IsInfant() ? 20 : 10,
                        RateMax = IsInfant() ? 100 : 50
                    };
                // Only the floor changes for infants, 14 instead of 10; the ceiling stays at 100
                // for all types.
                case "Idioventricular":
                    return new ECGConfig
                    {
                        RateType = HeartRateTypes.RATE_VARIABLE,
                        DefaultRate = 80,
                        RateMin = IsInfant() ? 14 : 10,
                        RateMax = 100
                    };
                case "VT":
                    return new ECGConfig
                    {
                        RateType = HeartRateTypes.RATE_VARIABLE,
                        DefaultRate = 180,
                        RateMin = 120,
                        RateMax = IsInfant() ? 320 : 240
                    };
                // Same values as VT.
                case "VT2":
                    return new ECGConfig
                    {
                        RateType = HeartRateTypes.RATE_VARIABLE,
                        DefaultRate = 180,
                        RateMin = 120,
                        RateMax = IsInfant() ? 320 : 240
                    };
                // Fixed at 180, with DefaultRate set to the same value.
                case "TDePointes":
                    return new ECGConfig
                    {
                        RateType = HeartRateTypes.RATE_FIXED,
                        DefaultRate = 180,
                        FixedRate = 180
                    };
                // Only the amplitude members are set, with default 40 inside 10–100; every rate
                // member stays 0.
                case "VF":
                    return new ECGConfig
                    {
                        RateType = HeartRateTypes.RATE_AMPLITUDE,
                        DefaultAmplitude = 40,
                        AmplitudeMin = 10,
                        AmplitudeMax = 100
                    };
                // Fixed rate 0 with DefaultRate left at 0; the default branch below builds the
                // same config.
                case "Asystole":
                    return new ECGConfig
                    {
                        RateType = HeartRateTypes.RATE_FIXED,
                        FixedRate = 0
                    };
                // The three pacemaker rhythms share default 80. Pacemaker is limited to 50–150,
                // while PacemakerAV and PacemakerLOC allow 20–200.
                case "Pacemaker":
                    return new ECGConfig
                    {
                        RateType = HeartRateTypes.RATE_VARIABLE,
                        DefaultRate = 80,
                        RateMin = 50,
                        RateMax = 150,
                    };
                case "PacemakerAV":
                    return new ECGConfig
                    {
                        RateType = HeartRateTypes.RATE_VARIABLE,
                        DefaultRate = 80,
                        RateMin = 20,
                        RateMax = 200,
                    };
                case "PacemakerLOC":
                    return new ECGConfig
                    {
                        RateType = HeartRateTypes.RATE_VARIABLE,
                        DefaultRate = 80,
                        RateMin = 20,
                        RateMax = 200,
                    };
                default:
                    return new ECGConfig
                    {
                        RateType = HeartRateTypes.RATE_FIXED,
                        FixedRate = 0
                    };
            }
        }

        /// <summary>
        /// A member left out stays null, so a type can have central values only, peripheral values
        /// only, both, or neither. Example: type 30 gets only central values 0 and 2, type 2 gets
        /// only central values 0–3, and an unlisted type gets both null.
        /// </summary>
        public PulseConfig GetPulseConfig()
        {
            switch (SimulatorType)
            {
                case 1:
                case 4:
                case 14:
                case 20:
                case 22:
                case 32:
                case 150:
                    return new PulseConfig
                    {
                        CentralValues = new List<double> { 0, 1, 2, 3 },
                        PeripheralValues = new List<double> { 0, 1, 2, 3 }
                    };
                case 2:
                case 23:
                    return new PulseConfig
                    {
                        CentralValues = new List<double> { 0, 1, 2, 3 }
                    };
                case 5:
                case 7:
                    return new PulseConfig
                    {
                        PeripheralValues = new List<double> { 0, 1, 2, 3 }
                    };
                case 21:
                    return new PulseConfig
                    {
                        CentralValues = new List<double> { 0, 1, 2 },
                        PeripheralValues = new List<double> { 0, 1, 2 }
                    };
                case 30:
                    return new PulseConfig
                    {
                        CentralValues = new List<double> { 0, 2 }
                    };
                case 100:
                case 101:
                    return new PulseConfig
                    {
                        CentralValues = new List<double> { 0, 1, 2 },
                        PeripheralValues = new List<double> { 0, 1, 2 }
                    };
                default:
                    return new PulseConfig();
            }
        }

        /// <summary>
        /// Unlike the sound lists, an unlisted type gets an empty list rather than null, so callers
        /// can iterate without a null check. Type 32 offers only Normal and Max.
        /// </summary>
        public List<TongueEdemaValues> GetTongueEdemaValues()
        {
            switch (SimulatorType)
            {
                case 21:
                case 22:
                case 100:
                    return new List<TongueEdemaValues> { TongueEdemaValues.Normal, TongueEdemaValues.Medium, TongueEdemaValues.Max };
                case 32:
                    return new List<TongueEdemaValues> { TongueEdemaValues.Normal, TongueEdemaValues.Max };
                default:
                    return new List<TongueEdemaValues>();
            }
        }

        public bool GetCyanosisOnSpO2Config()
        {
            // True only for 30, 32 and 50. The explicit false cases give the same answer as the
            // default branch.
            switch (SimulatorType)
            {
                case 30:
                case 32:
                case 50:
                    return true;
                case 1:
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 14:
                case 16:
                case 20:
                case 21:
                case 22:
                case 23:
                    return false;
                default:
                    return false;
            }
        }

        /// <summary>
        /// Only type 101 answers true.
        /// </summary>
        public bool HasLungInflation
        {
            get { return SimulatorType == 101; }
        }

        /// <summary>
        /// Types 1, 20, 22 and 100 enable tongue fallback, and only 100 enables partial blockage.
        /// Types 21, 101 and 150 get blockage plus open and closed, but neither of those two. The
        /// all-false branch returns the same values as the default struct given to unlisted types.
        /// </summary>
        public AirwayConfig GetAirwayObstructionConfig()
        {
            switch (SimulatorType)
            {
                case 1:
                case 20:
                case 22:
                    return new AirwayConfig
                    {
                        Blockage = true,
                        AirwayClosed = true,
                        AirwayOpen = true,
                        TongueFallback = true,
                        PartialBlockage = false
                    };
                case 21:
                    return new AirwayConfig
                    {
                        Blockage = true,
                        AirwayClosed = true,
                        AirwayOpen = true,
                        TongueFallback = false,
                        PartialBlockage = false
                    };
                case 150:
                    return new AirwayConfig
                    {
                        Blockage = true,
                        AirwayClosed = true,
                        AirwayOpen = true,
                        TongueFallback = false,
                        PartialBlockage = false
                    };
                case 101:
                    return new AirwayConfig
                    {
                        Blockage = true,
                        AirwayClosed = true,
                        AirwayOpen = true,
                        TongueFallback = false,
                        PartialBlockage = false
                    };
                case 100:
                    return new AirwayConfig
                    {
                        Blockage = true,
                        AirwayClosed = true,
                        AirwayOpen = true,
                        TongueFallback = true,
                        PartialBlockage = true
                    };
                case 2:
                case 3:
                case 4:
                case 5:
                case 6:
                case 7:
                case 8:
                case 9:
                case 14:
                case 16:
                case 23:
                case 30:
                case 32:
                    return new AirwayConfig
                    {
                        Blockage = false,
                        AirwayClosed = false,
                        AirwayOpen = false,
                        TongueFallback = false,
                        PartialBlockage = false
                    };
                default:
                    return new AirwayConfig();
            }
        }

        /// <summary>
        /// Type 101 has no peripheral temperature. It is also the only type with its own
        /// temperature and blood pressure limits below.
        /// </summary>
        public bool IsTempPeriAvailable
        {
            get { return SimulatorType != 101; }
        }

        public int TempMin
        {
            get
            {
                // Type 101 gets 30–42 together with TempMax; every other type gets 20–45.
                if(SimulatorType == 101)
                {
                    return 30;
                }
                return 20;
            }
        }

        public int TempMax
        {
            get
            {
                if (SimulatorType == 101)
                {
                    return 42;
                }
                return 45;
            }
        }

        public int BPSysMax
        {
            get
            {
                // Type 101 caps systolic at 150 and, through BPDiaMax, diastolic at 100; all other
                // types get 300 and 200. No minimum is given here.
                if (SimulatorType == 101)
                {
                    return 150;
                } else
                {
                    return 300;
                }
            }
        }

        public int BPDiaMax
        {
            get
            {
                if (SimulatorType == 101)
                {
                    return 100;
                } else
                {
                    return 200;
                }
            }
        }
        #endregion
    }
}
