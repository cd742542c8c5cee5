/*
 * Data types for one state's ECG settings and for the per-rhythm and per-simulator slider limits.
 * ECG is an observable holder whose setters raise a change notification only when the new value
 * differs from the stored one. ECGConfig, PulseConfig, AVBlockRatio and Extrasystole are value
 * structs that FeatureManager builds and returns. In ECGConfig, RateType decides which other
 * members carry data, and any member left unset stays at 0 or null.
 */
using System;
using System.Collections.Generic;

namespace VS2ThemeEditor.Model
{
    /// <summary>
    /// The ECG settings of one state. Null values are not set and are not written to the theme.
    /// </summary>
    public class ECG : Notifier
    {
        private string _rhythm;
        /// <summary>
        /// Strings compare by value here, so assigning an equal string, or null over null, raises
        /// no notification.
        /// </summary>
        public string Rhythm { get { return _rhythm; } set { if (_rhythm == value) return; _rhythm = value; RaisePropertyChanged("Rhythm"); } }

        private int? _extrasystole;
        /// <summary>
        /// Nullable comparison treats null as equal to null and a number as equal to the same
        /// number, so only a real change notifies, including a change to or from null.
        /// </summary>
        public int? Extrasystole { get { return _extrasystole; } set { if (_extrasystole == value) return; _extrasystole = value; RaisePropertyChanged("Extrasystole"); } }

        private int? _extrasystoleFrequency;
        public int? ExtrasystoleFrequency { get { return _extrasystoleFrequency; } set { if (_extrasystoleFrequency == value) return; _extrasystoleFrequency = value; RaisePropertyChanged("ExtrasystoleFrequency"); } }

        private int? _vfAmplitude;
        public int? VFAmplitude { get { return _vfAmplitude; } set { if (_vfAmplitude == value) return; _vfAmplitude = value; RaisePropertyChanged("VFAmplitude"); } }

        private int? _avBlockRatio;
        public int? AVBlockRatio { get { return _avBlockRatio; } set { if (_avBlockRatio == value) return; _avBlockRatio = value; RaisePropertyChanged("AVBlockRatio"); } }

        private bool? _muscularArtifacts;
        public bool? MuscularArtifacts { get { return _muscularArtifacts; } set { if (_muscularArtifacts == value) return; _muscularArtifacts = value; RaisePropertyChanged("MuscularArtifacts"); } }

        private bool? _acArtifacts;
        public bool? ACArtifacts { get { return _acArtifacts; } set { if (_acArtifacts == value) return; _acArtifacts = value; RaisePropertyChanged("ACArtifacts"); } }

        private bool? _pea;
        public bool? PEA { get { return _pea; } set { if (_pea == value) return; _pea = value; RaisePropertyChanged("PEA"); } }
    }

    public struct ECGConfig
    {
        /// <summary>
        /// GetConfigForRhythm sets this together with one group of members. RATE_VARIABLE goes with
        /// DefaultRate, RateMin and RateMax, RATE_STEPS with Rates, and RATE_FIXED with FixedRate.
        /// RATE_AMPLITUDE goes with the three amplitude members and RATE_RATIOS with Ratios.
        /// </summary>
        public HeartRateTypes RateType { get; set; }
        public int DefaultRate { get; set; }
        public int RateMin { get; set; }
        public int RateMax { get; set; }
        /// <summary>
        /// Null for every rhythm that lists no extrasystoles, because a struct member defaults to
        /// null.
        /// </summary>
        public List<Extrasystole> Extrasystoles { get; set; }
        /// <summary>
        /// Discrete choices for RATE_STEPS, held as doubles, unlike the integer rate members.
        /// </summary>
        public List<double> Rates { get; set; }
        public int FixedRate { get; set; }
        public int DefaultAmplitude { get; set; }
        public int AmplitudeMin { get; set; }
        public int AmplitudeMax { get; set; }
        public List<AVBlockRatio> Ratios { get; set; }
    }

    public struct PulseConfig
    {
        /// <summary>
        /// Either list may be null when GetPulseConfig leaves it unset for a simulator type.
        /// </summary>
        public List<double> CentralValues { get; set; }
        public List<double> PeripheralValues { get; set; }
    }

    public struct AVBlockRatio
    {
        public AVBlockRatios Ratio { get; set; }
        public int Rate { get; set; }
        public string Text { get; set; }
    }

    public struct Extrasystole
    {
        public string Name { get; set; }
        public int Index { get; set; }

        /// <summary>
        /// Index is the enum's numeric value, so UNI_PVC gives Index 3 and Name "Unifocal PVC". A
        /// value outside the enum, such as 9 cast in, keeps Index 9 and gets "Unknown".
        /// </summary>
        public static Extrasystole FromType(ExtrasystoleType extrasystoleType)
        {
            var extrasystole = new Extrasystole();
            extrasystole.Index = (int)extrasystoleType;
            switch (extrasystoleType)
            {
                case ExtrasystoleType.NORMAL:
                // Zero is the enum's default value but not a named member, and it is shown as
                // "None" like NORMAL.
                case 0:
                    extrasystole.Name = "None";
                    break;
                case ExtrasystoleType.COUP_PVC:
                    extrasystole.Name = "Coupled PVC";
                    break;
                case ExtrasystoleType.MULTI_PVC:
                    extrasystole.Name = "Multifocal PVC";
                    break;
                case ExtrasystoleType.PJC:
                    extrasystole.Name = "PJC";
                    break;
                case ExtrasystoleType.RT_PVC:
                    extrasystole.Name = "PVC R/T";
                    break;
                case ExtrasystoleType.UNI_PVC:
                    extrasystole.Name = "Unifocal PVC";
                    break;
                default:
                    extrasystole.Name = "Unknown";
                    break;
            }
            return extrasystole;
        }

        public enum ExtrasystoleType
        {
            /// <summary>
            /// Numbering starts at 1, which is why zero needs its own case in FromType.
            /// </summary>
            NORMAL = 1,
            PJC = 2,
            UNI_PVC = 3,
            COUP_PVC = 4,
            MULTI_PVC = 5,
            RT_PVC = 6
        }
    }
}
