/*
 * Converts an in-memory Theme model into a LINQ to XML document for the ShellViewModel screen;
 * nothing here saves or zips it. ConstructXML places the theme's waiting states, event groups,
 * optional favourites and sounds, in that order, under one Theme root element. Which parameters a
 * state gets depends on the state's own nullable values, its lung-sound linking flag and presets,
 * the theme's simulator type, and feature checks on FeatureManager.Instance. Sound file names go
 * through SharpZipLib's ZipEntry.CleanName, the name form that library uses for zip entries.
 */
using System.Linq;
using System.Windows;
using VS2ThemeEditor.Model;
using Caliburn.Micro;
using ICSharpCode.SharpZipLib.Zip;
using System.Windows.Controls;
using System.Windows.Threading;
using System.Timers;

namespace VS2ThemeEditor
{
    public partial class ShellViewModel : Screen
    {
        /// <summary>
        /// Builds the XML for a theme: its name and simulator type, the waiting states with only
        /// their set parameters, the event groups, the optional favourites group and the sound file
        /// references. The theme itself is read and never modified.
        /// </summary>
        private System.Xml.Linq.XDocument ConstructXML(Model.Theme theme)
        {
            // The document is created without an XDeclaration, so its Declaration property stays
            // null until a caller sets one.
            var doc = new System.Xml.Linq.XDocument();

            // A ternary that yields null drops that child, because LINQ to XML ignores null
            // content, so a state lists only the parameters that pass their tests, in argument
            // order. With SoundsLinked set, the per-side lung values are skipped, and
            // LinkedLungSound and its volume are repeated under each side's name. Zone values are
            // written only while the preset they test is null. SeizureType -1 writes only
            // SeizureOn false, while 2 writes SeizureOn true plus SeizureType 2. A Long QT rhythm
            // is written as Hypokalemic, and PharyngealObstruction as 1 or 0. XAttribute rejects
            // null, so theme, group and sound names must be set.
            var themeElement = new System.Xml.Linq.XElement("Theme",
                new System.Xml.Linq.XAttribute("name", theme.Name),
                new System.Xml.Linq.XAttribute("simulator", theme.SimulatorType),
                // Write the Theme states
                new System.Xml.Linq.XElement("WaitingStates",
                    theme.WaitingStates.Select(state =>
                        new System.Xml.Linq.XElement("State",
                           new System.Xml.Linq.XAttribute("name", state.Name),

                           // Optional state parameters
                           // Only store values which are populated
                           // Every State parameter should be a key:value pair to adhere to the XML format
                               (state.AirwayObstruction == null || theme.SimulatorType == 30 || theme.SimulatorType == 32) ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "AirwayBlockage"), new System.Xml.Linq.XElement("value", state.AirwayObstruction)),
                               (state.TongueFallback == null || !(FeatureManager.Instance.GetAirwayObstructionConfig().TongueFallback || FeatureManager.Instance.IsMainFeatureAvailable(MainFeatures.TongueFallback))) ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "TongueFallback"), new System.Xml.Linq.XElement("value", state.TongueFallback)),
                               (state.PulmonaryResistance == null || !FeatureManager.Instance.HasPulmonaryResistance()) ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "AirwayBlockage"), new System.Xml.Linq.XElement("value", state.PulmonaryResistance)),
                               state.BowelSound == null                 ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "BowelSound"), new System.Xml.Linq.XElement("value", state.BowelSound)),
                               state.BowelSoundVolume == null           ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "BowelSoundVolume"), new System.Xml.Linq.XElement("value", state.BowelSoundVolume)),
                               state.BowelSoundUpperLeft == null        ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "BowelSoundLeftUpper"), new System.Xml.Linq.XElement("value", state.BowelSoundUpperLeft)),
                               state.BowelSoundUpperLeftVolume == null  ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "BowelSoundVolumeLeftUpper"), new System.Xml.Linq.XElement("value", state.BowelSoundUpperLeftVolume)),
                               state.BowelSoundUpperRight == null       ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "BowelSoundRightUpper"), new System.Xml.Linq.XElement("value", state.BowelSoundUpperRight)),
                               state.BowelSoundUpperRightVolume == null ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "BowelSoundVolumeRightUpper"), new System.Xml.Linq.XElement("value", state.BowelSoundUpperRightVolume)),
                               state.BowelSoundLowerLeft == null        ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "BowelSoundLeftLower"), new System.Xml.Linq.XElement("value", state.BowelSoundLowerLeft)),
                               state.BowelSoundLowerLeftVolume == null  ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "BowelSoundVolumeLeftLower"), new System.Xml.Linq.XElement("value", state.BowelSoundLowerLeftVolume)),
                               state.BowelSoundLowerRight == null       ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "BowelSoundRightLower"), new System.Xml.Linq.XElement("value", state.BowelSoundLowerRight)),
                               state.BowelSoundLowerRightVolume == null ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "BowelSoundVolumeRightLower"), new System.Xml.Linq.XElement("value", state.BowelSoundLowerRightVolume)),
                               state.BPDiastolic == null                ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "BPDiastolic"), new System.Xml.Linq.XElement("value", state.BPDiastolic)),
                               state.BPSystolic == null                 ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "BPSystolic"), new System.Xml.Linq.XElement("value", state.BPSystolic)),
                               state.HeartSound == null                 ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "HeartSound"), new System.Xml.Linq.XElement("value", state.HeartSound)),
                               state.HeartSoundVolume == null           ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "HeartSoundVolume"), new System.Xml.Linq.XElement("value", state.HeartSoundVolume)),
                               state.HR == null                         ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "HR"), new System.Xml.Linq.XElement("value", state.HR)),
                               state.KorotkoffGap == null               ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "KorotkoffGap"), new System.Xml.Linq.XElement("value", state.KorotkoffGap)),
                               state.KorotkoffVolume == null            ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "KorotkoffVolume"), new System.Xml.Linq.XElement("value", state.KorotkoffVolume)),
                               state.MuscleTone == null                 ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "MovementState"), new System.Xml.Linq.XElement("value", state.MuscleTone)),
                               state.OverridePulse == null              ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "OverridePulse"), new System.Xml.Linq.XElement("value", state.OverridePulse)),
                               state.PacingResponse == null             ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "PacingResponse"), new System.Xml.Linq.XElement("value", state.PacingResponse)),
                               state.PacingThreshold == null            ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "PacingThreshold"), new System.Xml.Linq.XElement("value", state.PacingThreshold)),
                               state.PulseCentral == null               ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "PulseCentral"), new System.Xml.Linq.XElement("value", state.PulseCentral)),
                               state.PulsePeripheral == null            ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "PulsePeripheral"), new System.Xml.Linq.XElement("value", state.PulsePeripheral)),
                               state.RespirationRate == null            ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "RR"), new System.Xml.Linq.XElement("value", state.RespirationRate)),
                               state.LeftLungSound == null || state.SoundsLinked ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundLeft"), new System.Xml.Linq.XElement("value", state.LeftLungSound)),
                               state.LeftLungSoundPosterior == null || state.SoundsLinked ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundLeftPosterior"), new System.Xml.Linq.XElement("value", state.LeftLungSoundPosterior)),
                               (state.LeftLungSoundVolume == null || state.SoundsLinked)                   ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeLeft"), new System.Xml.Linq.XElement("value", state.LeftLungSoundVolume)),
                               (state.LeftLungSoundVolumePosterior == null || state.SoundsLinked)          ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeLeftPosterior"), new System.Xml.Linq.XElement("value", state.LeftLungSoundVolumePosterior)),
                               state.RightLungSound == null || state.SoundsLinked ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundRight"), new System.Xml.Linq.XElement("value", state.RightLungSound)),
                               (state.RightLungSoundVolume == null || state.SoundsLinked)                  ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeRight"), new System.Xml.Linq.XElement("value", state.RightLungSoundVolume)),
                               state.RightLungSoundPosterior == null || state.SoundsLinked ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundRightPosterior"), new System.Xml.Linq.XElement("value", state.RightLungSoundPosterior)),
                               (state.RightLungSoundVolumePosterior == null || state.SoundsLinked)         ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeRightPosterior"), new System.Xml.Linq.XElement("value", state.RightLungSoundVolumePosterior)),
                               (state.LinkedLungSound == null || !state.SoundsLinked) ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundLeft"), new System.Xml.Linq.XElement("value", state.LinkedLungSound)),
                               (state.LinkedLungSound == null || !state.SoundsLinked) ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundLeftPosterior"), new System.Xml.Linq.XElement("value", state.LinkedLungSound)),
                               (state.LinkedLungSound == null || !state.SoundsLinked) ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundRight"), new System.Xml.Linq.XElement("value", state.LinkedLungSound)),
                               (state.LinkedLungSound == null || !state.SoundsLinked) ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundRightPosterior"), new System.Xml.Linq.XElement("value", state.LinkedLungSound)),
                               (state.LinkedLungSoundVolume == null || !state.SoundsLinked) ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeLeft"), new System.Xml.Linq.XElement("value", state.LinkedLungSoundVolume)),
                               (state.LinkedLungSoundVolume == null || !state.SoundsLinked) ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeLeftPosterior"), new System.Xml.Linq.XElement("value", state.LinkedLungSoundVolume)),
                               (state.LinkedLungSoundVolume == null || !state.SoundsLinked) ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeRight"), new System.Xml.Linq.XElement("value", state.LinkedLungSoundVolume)),
                               (state.LinkedLungSoundVolume == null || !state.SoundsLinked) ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeRightPosterior"), new System.Xml.Linq.XElement("value", state.LinkedLungSoundVolume)),
                               (state.LungSoundRightPreset == null && state.LungSoundLeftAnteriorUpper != null && !state.SoundsLinked) ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundLeftAnteriorUpper"), new System.Xml.Linq.XElement("value", state.LungSoundLeftAnteriorUpper)) : null,
                               (state.LungSoundRightPreset == null && state.LungSoundVolumeLeftAnteriorUpper != null && !state.SoundsLinked) ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeLeftAnteriorUpper"), new System.Xml.Linq.XElement("value", state.LungSoundVolumeLeftAnteriorUpper)) : null,
                               (state.LungSoundRightPreset == null && state.LinkedLungSound != null && state.SoundsLinked)            ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundLeftAnteriorUpper"), new System.Xml.Linq.XElement("value", state.LinkedLungSound)) : null,
                               (state.LungSoundRightPreset == null && state.LinkedLungSoundVolume != null && state.SoundsLinked) ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeLeftAnteriorUpper"), new System.Xml.Linq.XElement("value", state.LinkedLungSoundVolume)) : null,
                               (state.LungSoundRightPreset == null && state.LungSoundRightPosteriorUpper != null && !state.SoundsLinked) ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundRightPosteriorUpper"), new System.Xml.Linq.XElement("value", state.LungSoundRightPosteriorUpper)) : null,
                               (state.LungSoundRightPreset == null && state.LungSoundVolumeRightPosteriorUpper != null && !state.SoundsLinked) ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeRightPosteriorUpper"), new System.Xml.Linq.XElement("value", state.LungSoundVolumeRightPosteriorUpper)) : null,
                               (state.LungSoundRightPreset == null && state.LinkedLungSound != null && state.SoundsLinked)             ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundRightPosteriorUpper"), new System.Xml.Linq.XElement("value", state.LinkedLungSound)) : null,
                               (state.LungSoundRightPreset == null && state.LinkedLungSoundVolume != null && state.SoundsLinked)  ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeRightPosteriorUpper"), new System.Xml.Linq.XElement("value", state.LinkedLungSoundVolume)) : null,
                               (state.LungSoundRightPreset == null && state.LungSoundRightAnteriorUpper != null && !state.SoundsLinked) ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundRightAnteriorUpper"), new System.Xml.Linq.XElement("value", state.LungSoundRightAnteriorUpper)) : null,
                               (state.LungSoundRightPreset == null && state.LungSoundVolumeRightAnteriorUpper != null && !state.SoundsLinked) ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeRightAnteriorUpper"), new System.Xml.Linq.XElement("value", state.LungSoundVolumeRightAnteriorUpper)) : null,
                               (state.LungSoundRightPreset == null && state.LinkedLungSound != null && state.SoundsLinked)             ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundRightAnteriorUpper"), new System.Xml.Linq.XElement("value", state.LinkedLungSound)) : null,
                               (state.LungSoundRightPreset == null && state.LinkedLungSoundVolume != null && state.SoundsLinked)  ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeRightAnteriorUpper"), new System.Xml.Linq.XElement("value", state.LinkedLungSoundVolume)) : null,
                               (state.LungSoundLeftPreset == null && state.LungSoundLeftPosteriorUpper != null && !state.SoundsLinked) ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundLeftPosteriorUpper"), new System.Xml.Linq.XElement("value", state.LungSoundLeftPosteriorUpper)) : null,
                               (state.LungSoundLeftPreset == null && state.LungSoundVolumeLeftPosteriorUpper != null && !state.SoundsLinked) ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeLeftPosteriorUpper"), new System.Xml.Linq.XElement("value", state.LungSoundVolumeLeftPosteriorUpper)) : null,
                               (state.LungSoundLeftPreset == null && state.LinkedLungSound != null && state.SoundsLinked)            ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundLeftPosteriorUpper"), new System.Xml.Linq.XElement("value", state.LinkedLungSound)) : null,
                               (state.LungSoundLeftPreset == null && state.LinkedLungSoundVolume != null && state.SoundsLinked) ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeLeftPosteriorUpper"), new System.Xml.Linq.XElement("value", state.LinkedLungSoundVolume)) : null,
                               (state.LungSoundRightPreset == null && state.LungSoundLeftAnteriorLower != null && !state.SoundsLinked) ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundLeftAnteriorLower"), new System.Xml.Linq.XElement("value", state.LungSoundLeftAnteriorLower)) : null,
                               (state.LungSoundRightPreset == null && state.LungSoundVolumeLeftAnteriorLower != null && !state.SoundsLinked) ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeLeftAnteriorLower"), new System.Xml.Linq.XElement("value", state.LungSoundVolumeLeftAnteriorLower)) : null,
                               (state.LungSoundRightPreset == null && state.LinkedLungSound != null && state.SoundsLinked)            ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundLeftAnteriorLower"), new System.Xml.Linq.XElement("value", state.LinkedLungSound)) : null,
                               (state.LungSoundRightPreset == null && state.LinkedLungSoundVolume != null && state.SoundsLinked) ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeLeftAnteriorLower"), new System.Xml.Linq.XElement("value", state.LinkedLungSoundVolume)) : null,
                               (state.LungSoundLeftPreset == null && state.LungSoundLeftPosteriorLower != null && !state.SoundsLinked) ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundLeftPosteriorLower"), new System.Xml.Linq.XElement("value", state.LungSoundLeftPosteriorLower)) : null,
                               (state.LungSoundLeftPreset == null && state.LungSoundVolumeLeftPosteriorLower != null && !state.SoundsLinked) ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeLeftPosteriorLower"), new System.Xml.Linq.XElement("value", state.LungSoundVolumeLeftPosteriorLower)) : null,
                               (state.LungSoundLeftPreset == null && state.LinkedLungSound != null && state.SoundsLinked)             ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundLeftPosteriorLower"), new System.Xml.Linq.XElement("value", state.LinkedLungSound)) : null,
                               (state.LungSoundLeftPreset == null && state.LinkedLungSoundVolume != null && state.SoundsLinked)  ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeLeftPosteriorLower"), new System.Xml.Linq.XElement("value", state.LinkedLungSoundVolume)) : null,
                               (state.LungSoundRightPreset == null && state.LungSoundRightAnteriorLower != null && !state.SoundsLinked) ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundRightAnteriorLower"), new System.Xml.Linq.XElement("value", state.LungSoundRightAnteriorLower)) : null,
                               (state.LungSoundRightPreset == null && state.LungSoundVolumeRightAnteriorLower != null && !state.SoundsLinked) ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeRightAnteriorLower"), new System.Xml.Linq.XElement("value", state.LungSoundVolumeRightAnteriorLower)) : null,
                               (state.LungSoundRightPreset == null && state.LinkedLungSound != null && state.SoundsLinked)             ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundRightAnteriorLower"), new System.Xml.Linq.XElement("value", state.LinkedLungSound)) : null,
                               (state.LungSoundRightPreset == null && state.LinkedLungSoundVolume != null && state.SoundsLinked)  ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeRightAnteriorLower"), new System.Xml.Linq.XElement("value", state.LinkedLungSoundVolume)) : null,
                               (state.LungSoundRightPreset == null && state.LungSoundRightPosteriorLower != null && !state.SoundsLinked) ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundRightPosteriorLower"), new System.Xml.Linq.XElement("value", state.LungSoundRightPosteriorLower)) : null,
                               (state.LungSoundRightPreset == null && state.LungSoundVolumeRightPosteriorLower != null && !state.SoundsLinked) ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeRightPosteriorLower"), new System.Xml.Linq.XElement("value", state.LungSoundVolumeRightPosteriorLower)) : null,
                               (state.LungSoundRightPreset == null && state.LinkedLungSound != null && state.SoundsLinked)             ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundRightPosteriorLower"), new System.Xml.Linq.XElement("value", state.LinkedLungSound)) : null,
                               (state.LungSoundRightPreset == null && state.LinkedLungSoundVolume != null && state.SoundsLinked)  ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundVolumeRightPosteriorLower"), new System.Xml.Linq.XElement("value", state.LinkedLungSoundVolume)) : null,
                               (state.LungSoundLeftPreset != null && !state.SoundsLinked) ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundLeftPreset"), new System.Xml.Linq.XElement("value", state.LungSoundLeftPreset)) : null,
                                (state.LungSoundRightPreset != null && !state.SoundsLinked) ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungSoundRightPreset"), new System.Xml.Linq.XElement("value", state.LungSoundRightPreset)) : null,
                               state.SpO2 == null                       ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "SpO2"), new System.Xml.Linq.XElement("value", state.SpO2)),
                               state.Cyanosis == null                   ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "Cyanosis"), new System.Xml.Linq.XElement("value", state.Cyanosis)),
                               state.CyanosisThreshold == null          ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "CyanosisThreshold"), new System.Xml.Linq.XElement("value", state.CyanosisThreshold)),
                               state.Temperature == null                ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "Temp"), new System.Xml.Linq.XElement("value", state.Temperature)),
                               state.TPeri == null                      ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "TempPeri"), new System.Xml.Linq.XElement("value", state.TPeri)),
                               state.etCO2 == null                      ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "EtCO2"), new System.Xml.Linq.XElement("value", state.etCO2)),
                               (state.etCO2Waveform == null || state.etCO2Waveform == string.Empty) ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "EtCO2InspirationSlope"), new System.Xml.Linq.XElement("value", etCO2FromString(state.etCO2Waveform, true))),
                               (state.etCO2Waveform == null || state.etCO2Waveform == string.Empty) ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "EtCO2ExpirationSlope"), new System.Xml.Linq.XElement("value", etCO2FromString(state.etCO2Waveform, false))),
                               state.TransitionTime == null             ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "TransitionTime"), new System.Xml.Linq.XElement("value", state.TransitionTime)),
                               state.ShockActivation == null            ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "ShockActivation"), new System.Xml.Linq.XElement("value", state.ShockActivation)),
                               state.ExhaleCO2 == null                  ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "ExhaleCO2"), new System.Xml.Linq.XElement("value", state.ExhaleCO2)),
                               state.ChestRise == null                  ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "ChestRise"), new System.Xml.Linq.XElement("value", state.ChestRise)),
                               state.Laryngospasm == null               ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "Laryngospasm"), new System.Xml.Linq.XElement("value", state.Laryngospasm)),
                               state.PharyngealObstruction == null      ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "PharyngealObstruction"), new System.Xml.Linq.XElement("value", ((bool)state.PharyngealObstruction) ? "1" : "0")),
                               state.OpeningBreathsCount == null        ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "OpeningBreathsCount"), new System.Xml.Linq.XElement("value", state.OpeningBreathsCount)),
                               state.LungCompliance == null             ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "LungCompliancePercent"), new System.Xml.Linq.XElement("value", state.LungCompliance)),
                               state.BreathingPattern == null           ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "BreathingPattern"), new System.Xml.Linq.XElement("value", state.BreathingPattern)),
                               state.SilencePulses == null              ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "SilencePulses"), new System.Xml.Linq.XElement("value", state.SilencePulses)),
                               state.AllNormal == null                  ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "ALL_NORMAL"), new System.Xml.Linq.XElement("value", state.AllNormal)),
                               state.VocalSound == null                 ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "VocalSound"), new System.Xml.Linq.XElement("value", state.VocalSound)),
                               state.VocalSoundVolume == null           ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "VocalSoundVolume"), new System.Xml.Linq.XElement("value", state.VocalSoundVolume)),
                               state.VocalSoundRepeat == null           ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "VocalSoundRepeat"), new System.Xml.Linq.XElement("value", state.VocalSoundRepeat)),
                               state.StartState == null               ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "StartState"), new System.Xml.Linq.XElement("value", state.StartState)),
                               state.TongueEdema == null                ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "TongueEdema"), new System.Xml.Linq.XElement("value", state.TongueEdema)),
                               state.StomachDistension == null          ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "StomachDistension"), new System.Xml.Linq.XElement("value", state.StomachDistension)),
                               state.SeizureStrength == null            ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "SeizureStrength"), new System.Xml.Linq.XElement("value", state.SeizureStrength)),
                               state.SeizureType == null                ? null : ((int)state.SeizureType == -1 ? new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "SeizureOn"), new System.Xml.Linq.XElement("value", false)) : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "SeizureOn"), new System.Xml.Linq.XElement("value", true))),
                               (state.SeizureType == null || state.SeizureType <= -1) ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "SeizureType"), new System.Xml.Linq.XElement("value", state.SeizureType)),
                               state.HeadSeizure == null                ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "HeadSeizure"), new System.Xml.Linq.XElement("value", state.HeadSeizure)),
                               state.EyeSeizure == null                 ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "EyeSeizure"), new System.Xml.Linq.XElement("value", state.EyeSeizure)),
                               state.LimpHead == null                   ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "HeadLimp"), new System.Xml.Linq.XElement("value", state.LimpHead)),
                               state.CompressorOn == null               ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "CompressorOn"), new System.Xml.Linq.XElement("value", state.CompressorOn)),
                               state.CompressorSetting == null          ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "CompressorSetting"), new System.Xml.Linq.XElement("value", state.CompressorSetting)),
                               state.PneumothoraxLeft == null           ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "PneumothoraxLeft"), new System.Xml.Linq.XElement("value", state.PneumothoraxLeft)),
                               state.PneumothoraxRight == null          ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "PneumothoraxRight"), new System.Xml.Linq.XElement("value", state.PneumothoraxRight)),
                               state.TheECG == null || state.TheECG.ACArtifacts == null ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "ACArtifacts"), new System.Xml.Linq.XElement("value", state.TheECG.ACArtifacts)),
                               state.TheECG == null || state.TheECG.MuscularArtifacts == null ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "MuscularArtifacts"), new System.Xml.Linq.XElement("value", state.TheECG.MuscularArtifacts)),
                               state.TheECG == null || state.TheECG.Extrasystole == null ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "ExtraSystoleType"), new System.Xml.Linq.XElement("value", state.TheECG.Extrasystole)),
                               state.TheECG == null || state.TheECG.ExtrasystoleFrequency == null ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "ExtraSystoleProbability"), new System.Xml.Linq.XElement("value", state.TheECG.ExtrasystoleFrequency)),
                               state.TheECG == null || state.TheECG.AVBlockRatio == null ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "AVBlockRatio"), new System.Xml.Linq.XElement("value", state.TheECG.AVBlockRatio)),
                               state.TheECG == null || state.TheECG.VFAmplitude == null ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "VFAmplitude"), new System.Xml.Linq.XElement("value", state.TheECG.VFAmplitude)),
                               state.TheECG == null || state.TheECG.Rhythm == null ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "Rhythm"), new System.Xml.Linq.XElement("value", state.TheECG.Rhythm == "Long QT" ? "Hypokalemic" : state.TheECG.Rhythm)),
                               state.TheECG == null || state.TheECG.PEA == null ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "PEA"), new System.Xml.Linq.XElement("value", state.TheECG.PEA)),
                               state.EyesBlinkRate == null ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "EyesBlinkRate"), new System.Xml.Linq.XElement("value", state.EyesBlinkRate)),
                               state.EyesLightSensitivity == null ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "EyesLightSensitivity"), new System.Xml.Linq.XElement("value", state.EyesLightSensitivity)),
                               state.EyesPupilSizeLeft == null ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "EyesPupilSizeLeft"), new System.Xml.Linq.XElement("value", state.EyesPupilSizeLeft)),
                               state.EyesPupilSizeRight == null ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "EyesPupilSizeRight"), new System.Xml.Linq.XElement("value", state.EyesPupilSizeRight)),
                               state.EyesEyelidStatus == null ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "EyesEyelidStatus"), new System.Xml.Linq.XElement("value", state.EyesEyelidStatus)),
                               state.CapillaryRefillTimeEnabled == null ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "CapillaryRefill"), new System.Xml.Linq.XElement("value", state.CapillaryRefillTimeEnabled)),
                               state.CapillaryRefillTimeLeftHand_Seconds == null ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "CapillaryRefillTimePeri"), new System.Xml.Linq.XElement("value", state.CapillaryRefillTimeLeftHand_Seconds)),
                               state.CapillaryRefillTimeSternum_Seconds == null ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "CapillaryRefillTime"), new System.Xml.Linq.XElement("value", state.CapillaryRefillTimeSternum_Seconds)),
                               state.Fontanelle == null ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "Fontanelle"), new System.Xml.Linq.XElement("value", state.Fontanelle)),
                               state.EnlargedLiver == null ? null : new System.Xml.Linq.XElement("Parameter", new System.Xml.Linq.XElement("name", "EnlargedLiver"), new System.Xml.Linq.XElement("value", state.EnlargedLiver))
                               )
                           
                        )
                ),
                // Write the theme event groups
                new System.Xml.Linq.XElement("Events",
                    theme.EventGroups.Select(grp =>
                        new System.Xml.Linq.XElement("Group",
                        new System.Xml.Linq.XAttribute("name", grp.Name),
                        new System.Xml.Linq.XAttribute("icon", grp.Icon),
                        grp.Events.Select(evnt =>
                            new System.Xml.Linq.XElement("Event", new System.Xml.Linq.XElement("name", evnt.Name)))
                            )
                        )
                ),
                theme.FavoriteEvents != null ?
                    // Write the favourites event group
                    new System.Xml.Linq.XElement("Favorites",
                        new System.Xml.Linq.XAttribute("name", theme.FavoriteEvents.Name),
                        theme.FavoriteEvents.Events.Select(evs => new System.Xml.Linq.XElement("Event",
                            new System.Xml.Linq.XElement("name", evs.Name))
                            )
                    )
                    : null,
                // Write the Theme sounds
                new System.Xml.Linq.XElement("Sounds",
                    theme.Sounds.Select(sound =>
                        new System.Xml.Linq.XElement("Sound",
                            new System.Xml.Linq.XAttribute("name", sound.Name),
                            new System.Xml.Linq.XAttribute("filename", ZipEntry.CleanName(sound.FileName))
                            )
                        )
                )
            );
            // The Select sequences were already enumerated into the tree when each XElement was
            // constructed, so an empty list gives an empty WaitingStates, Events or Sounds
            // element. An XDocument holds only one root element, so adding a second would throw.
            doc.Add(themeElement);

            // The document is returned in memory only; writing it to a file or archive is left to
            // the caller.
            return doc;
        }
    }
}
