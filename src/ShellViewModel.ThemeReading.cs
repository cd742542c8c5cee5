/*
 * Builds one editable theme model from an XML document using LINQ to XML. ReadThemeFromDocument
 * turns every Theme element into a Model.Theme, keeps only the first, and then runs two conversion
 * methods on that theme before returning it. Each theme's waiting states come from Parameter
 * name/value pairs, and it also gets event groups, its first favorites list and its sounds. When
 * the document has no Theme element, a freshly created theme goes through the same conversions, so
 * every non-throwing call returns a converted object.
 */
using System.Linq;
using System.Xml.Linq;
using Caliburn.Micro;
using VS2ThemeEditor.Model;

namespace VS2ThemeEditor
{
    public partial class ShellViewModel : Screen
    {
        /// <summary>
        /// The simulator attribute of each Theme controls several fields. When it is absent or
        /// empty, SimulatorType is 1; otherwise the value goes through int.Parse. For values 30 and
        /// 32, the AirwayBlockage parameter goes into PulmonaryResistance and AirwayObstruction
        /// stays null; any other value does the reverse. TongueFallback is read only when the
        /// attribute is absent, empty, or one of 1, 20, 22, 32 or 100, so simulator 32 fills both
        /// PulmonaryResistance and TongueFallback. TheECG is null unless the state has a Rhythm
        /// parameter, even an empty one, and a Rhythm of Hypokalemic is stored as Long QT.
        /// </summary>
        private Theme ReadThemeFromDocument(XDocument doc)
        {
            // Starts from an empty theme so that a document with no Theme element still produces
            // an object for the two conversion calls below. It is replaced when a theme is found.
            var result = new Theme();

            // Each state field uses the same lookup. Among all Parameter descendants of the state,
            // it takes the first whose name child equals the key exactly (case-sensitive) and
            // whose value child is non-empty, then converts that XElement with an explicit cast. A
            // missing or empty parameter therefore gives null, and text the cast cannot parse
            // throws FormatException. Some keys differ from their properties, for example RR feeds
            // RespirationRate and MovementState feeds MuscleTone. SeizureType is -1 only when
            // SeizureOn is explicitly false; an absent SeizureOn still reads the SeizureType
            // parameter.
            var themes = doc.Descendants("Theme").Select(theme => new Model.Theme
            {
                Name = theme.Attribute("name").Value,
                SimulatorType = theme.Attribute("simulator") != null && theme.Attribute("simulator").Value != string.Empty ? int.Parse(theme.Attribute("simulator").Value) : 1,
                WaitingStates = CollectionFromList(theme.Elements("WaitingStates").Descendants("State").Select(state => new Model.State
                {
                    Name = state.Attribute("name").Value,
                    TheECG = !state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("Rhythm")).Any() ? null : new Model.ECG
                    {
                        Rhythm = (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("Rhythm") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault() == "Hypokalemic" ? "Long QT" : (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("Rhythm") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                        Extrasystole = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("ExtraSystoleType") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                        ExtrasystoleFrequency = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("ExtraSystoleProbability") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                        MuscularArtifacts = (bool?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("MuscularArtifacts") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                        ACArtifacts = (bool?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("ACArtifacts") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                        VFAmplitude = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("VFAmplitude") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                        AVBlockRatio = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("AVBlockRatio") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                        PEA = (bool?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("PEA") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault()
                    },
                    PacingResponse = (bool?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("PacingResponse") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    PacingThreshold = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("PacingThreshold") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    HR = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("HR") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    SpO2 = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("SpO2") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    Cyanosis = (bool?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("Cyanosis") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    CyanosisThreshold = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("CyanosisThreshold") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    RespirationRate = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("RR") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    BPSystolic = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("BPSystolic") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    BPDiastolic = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("BPDiastolic") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    Temperature = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("Temp") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    TPeri = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("TempPeri") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    etCO2 = (double?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("EtCO2") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    etCO2Waveform = etCO2WaveToString((int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("EtCO2InspirationSlope") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                        (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("EtCO2ExpirationSlope") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault()),
                    LeftLungSound = (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundLeft") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LeftLungSoundVolume = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundVolumeLeft") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LeftLungSoundPosterior = (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundLeftPosterior") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LeftLungSoundVolumePosterior = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundVolumeLeftPosterior") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    RightLungSound = (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundRight") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    RightLungSoundVolume = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundVolumeRight") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    RightLungSoundPosterior = (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundRightPosterior") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    RightLungSoundVolumePosterior = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundVolumeRightPosterior") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LungSoundLeftAnteriorLower = (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundLeftAnteriorLower") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LungSoundVolumeLeftAnteriorLower = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundVolumeLeftAnteriorLower") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LungSoundLeftAnteriorUpper = (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundLeftAnteriorUpper") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LungSoundVolumeLeftAnteriorUpper = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundVolumeLeftAnteriorUpper") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LungSoundLeftPosteriorLower = (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundLeftPosteriorLower") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LungSoundVolumeLeftPosteriorLower = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundVolumeLeftPosteriorLower") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LungSoundLeftPosteriorUpper = (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundLeftPosteriorUpper") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LungSoundVolumeLeftPosteriorUpper = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundVolumeLeftPosteriorUpper") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LungSoundRightAnteriorLower = (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundRightAnteriorLower") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LungSoundVolumeRightAnteriorLower = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundVolumeRightAnteriorLower") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LungSoundRightAnteriorUpper = (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundRightAnteriorUpper") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LungSoundVolumeRightAnteriorUpper = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundVolumeRightAnteriorUpper") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LungSoundRightPosteriorLower = (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundRightPosteriorLower") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LungSoundVolumeRightPosteriorLower = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundVolumeRightPosteriorLower") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LungSoundRightPosteriorUpper = (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundRightPosteriorUpper") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LungSoundVolumeRightPosteriorUpper = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundVolumeRightPosteriorUpper") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LungSoundLeftPreset = (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundLeftPreset") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LungSoundRightPreset = (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungSoundRightPreset") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    BowelSound = (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("BowelSound") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    BowelSoundVolume = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("BowelSoundVolume") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    BowelSoundUpperLeft = (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("BowelSoundLeftUpper") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    BowelSoundUpperLeftVolume = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("BowelSoundVolumeLeftUpper") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    BowelSoundUpperRight = (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("BowelSoundRightUpper") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    BowelSoundUpperRightVolume = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("BowelSoundVolumeRightUpper") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    BowelSoundLowerLeft = (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("BowelSoundLeftLower") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    BowelSoundLowerLeftVolume = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("BowelSoundVolumeLeftLower") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    BowelSoundLowerRight = (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("BowelSoundRightLower") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    BowelSoundLowerRightVolume = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("BowelSoundVolumeRightLower") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    HeartSound = (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("HeartSound") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    HeartSoundVolume = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("HeartSoundVolume") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    PulmonaryResistance = (theme.Attribute("simulator") != null && theme.Attribute("simulator").Value != string.Empty && (int.Parse(theme.Attribute("simulator").Value) == 30 || int.Parse(theme.Attribute("simulator").Value) == 32))
                        ? (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("AirwayBlockage") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault() : null,
                    TongueFallback = (theme.Attribute("simulator") == null || theme.Attribute("simulator").Value == string.Empty || new[] { 1, 20, 22, 32, 100 }.Contains(int.Parse(theme.Attribute("simulator").Value)))
                        ? (bool?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("TongueFallback") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault() : null,
                    AirwayObstruction = (theme.Attribute("simulator") == null || theme.Attribute("simulator").Value == string.Empty || (int.Parse(theme.Attribute("simulator").Value) != 30 && int.Parse(theme.Attribute("simulator").Value) != 32))
                        ? (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("AirwayBlockage") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault() : null,
                    OverridePulse = (bool?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("OverridePulse") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    PulseCentral = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("PulseCentral") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    PulsePeripheral = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("PulsePeripheral") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    KorotkoffGap = (bool?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("KorotkoffGap") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    KorotkoffVolume = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("KorotkoffVolume") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    TransitionTime = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("TransitionTime") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    AllNormal = (bool?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("ALL_NORMAL") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    ShockActivation = (bool?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("ShockActivation") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    ExhaleCO2 = (bool?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("ExhaleCO2") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    ChestRise = GetIntFromBoolIntString(state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("ChestRise") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault()),
                    PharyngealObstruction = GetBoolFromBoolIntString(state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("PharyngealObstruction") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault()),
                    Laryngospasm = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("Laryngospasm") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    BreathingPattern = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("BreathingPattern") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    SilencePulses = (bool?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("SilencePulses") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    MuscleTone = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("MovementState") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LungCompliance = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("LungCompliancePercent") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    OpeningBreathsCount = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("OpeningBreathsCount") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    VocalSound = (string)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("VocalSound") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    VocalSoundVolume = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("VocalSoundVolume") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    VocalSoundRepeat = (bool?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("VocalSoundRepeat") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    StartState = (bool?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("StartState") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    TongueEdema = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("TongueEdema") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    StomachDistension = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("StomachDistension") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    SeizureStrength = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("SeizureStrength") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    SeizureType = (bool?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("SeizureOn") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault() == false
                        ? -1 : (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("SeizureType") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    HeadSeizure = (bool?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("HeadSeizure") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    EyeSeizure = (bool?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("EyeSeizure") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    LimpHead = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("HeadLimp") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    CompressorOn = (bool?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("CompressorOn") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    CompressorSetting = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("CompressorSetting") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    PneumothoraxLeft = (bool?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("PneumothoraxLeft") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    PneumothoraxRight = (bool?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("PneumothoraxRight") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    EyesBlinkRate = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("EyesBlinkRate") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    EyesLightSensitivity = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("EyesLightSensitivity") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    EyesEyelidStatus = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("EyesEyelidStatus") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    EyesPupilSizeLeft = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("EyesPupilSizeLeft") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    EyesPupilSizeRight = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("EyesPupilSizeRight") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    CapillaryRefillTimeEnabled = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("CapillaryRefill") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    CapillaryRefillTimeLeftHand_Seconds = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("CapillaryRefillTimePeri") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    CapillaryRefillTimeSternum_Seconds = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("CapillaryRefillTime") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),

                    Fontanelle = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("Fontanelle") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                    EnlargedLiver = (int?)state.Descendants("Parameter").Where(parameter => parameter.Element("name").Value.Equals("EnlargedLiver") && parameter.Element("value").Value != string.Empty).Select(parameter => parameter.Element("value")).FirstOrDefault(),
                }).ToList()),
                EventGroups = CollectionFromList(theme.Elements("Events").Descendants("Group").Select(grp => new EventGroup
                {
                    Name = grp.Attribute("name").Value,
                    Icon = int.Parse(grp.Attribute("icon").Value),
                    Events = CollectionFromList(grp.Descendants("Event").Select(evnt => new Event
                    {
                        Name = evnt.Element("name").Value
                    }).ToList())
                }).ToList()),
                FavoriteEvents = theme.Elements("Favorites").Select(favs => new Favorites
                {
                    Name = favs.Attribute("name").Value,
                    Events = CollectionFromList(favs.Descendants("Event").Select(events => new Event
                    {
                        Name = events.Element("name").Value
                    }).ToList())
                }).FirstOrDefault(),
                Sounds = CollectionFromList(theme.Elements("Sounds").Descendants("Sound").Select(sound => new Sound
                {
                    Name = sound.Attribute("name").Value,
                    FileName = sound.Attribute("filename").Value

                }).ToList())
            }).ToList();

            // ToList has already built every Theme element, not only the first. So every theme in
            // the document needs a name attribute, each group a numeric icon attribute, each
            // Parameter a name child, and each matching Parameter a value child, or the method
            // throws before this check. FavoriteEvents is built from the first Favorites element
            // of a theme only and is null when there is none.
            if (themes.Count() > 0)
            {
                // Takes the first theme in document order. The default created at the start of the
                // method is dropped, and any later themes, though fully parsed, are discarded.
                result = themes.First();
            }
            // Runs on the chosen theme, or on the default theme when the document held none. This
            // means the conversion happens on every path that reaches this line.
            result.convertTongueFallbackToShowing();
            // Runs second, after convertTongueFallbackToShowing, on the same object; both calls
            // change the theme in place before it is returned.
            result.convertLungSoundLinking();
            // Hands the converted theme to the caller; this method does not store it in any field
            // of the view model.
            return result;
        }
    }
}
