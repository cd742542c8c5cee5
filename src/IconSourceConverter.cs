/*
 * Maps between an integer icon index and a pack-relative image path so that XAML bindings can show
 * an event icon for a stored number and write a chosen path back as its number. The array position
 * of each path is the value that gets stored, so both directions depend on the order of the table.
 */
using System;
using System.Windows.Data;

namespace VS2ThemeEditor
{
    public class IconSourceConverter : IValueConverter
    {
        /// <summary>
        /// The position of each entry is its stored icon number. Reordering or inserting entries in
        /// the middle changes which image every saved index resolves to. Appending at the end keeps
        /// existing numbers intact.
        /// </summary>
        private string[] iconSource = new[]
        {
            "",
            "/Graphics/Icon_Event_A.png",
            "/Graphics/Icon_Event_B.png",
            "/Graphics/Icon_Event_C.png",
            "/Graphics/Icon_Event_D.png",
            "/Graphics/Icon_Event_E.png",
            "/Graphics/Icon_Event_ArrivalAtScene.png",
            "/Graphics/Icon_Event_Breathing.png",
            "/Graphics/Icon_Event_Correct.png",
            "/Graphics/Icon_Event_CRM.png",
            "/Graphics/Icon_Event_Defib.png",
            "/Graphics/Icon_Event_Medication.png",
            "/Graphics/Icon_Event_Miscellaneous.png",
            "/Graphics/Icon_Event_Missed_Learning_Objective.png",
            "/Graphics/Icon_Event_Nurse.png",
            "/Graphics/Icon_Event_Obtain_Vital_Signs.png",
            "/Graphics/Icon_Event_Optional.png",
            "/Graphics/Icon_Event_Physician.png",
            "/Graphics/Icon_Event_Suitcase.png",
            "/Graphics/Icon_Event_Surgeon.png",
            "/Graphics/Icon_event_AB.png",
            "/Graphics/Icon_event_ABCDE.png",
            "/Graphics/Icon_event_AdvancedAirway.png",
            "/Graphics/Icon_event_bag.png",
            "/Graphics/Icon_event_BlackCurveHigher.png",
            "/Graphics/Icon_event_BlackCurveLower.png",
            "/Graphics/Icon_event_blood.png",
            "/Graphics/Icon_event_CaringHands.png",
            "/Graphics/Icon_event_CD.png",
            "/Graphics/Icon_event_clipboard.png",
            "/Graphics/Icon_event_Communication.png",
            "/Graphics/Icon_event_Compressions.png",
            "/Graphics/Icon_event_CPRInfant.png",
            "/Graphics/Icon_event_diagnostics.png",
            "/Graphics/Icon_event_Finish.png",
            "/Graphics/Icon_event_flatline.png",
            "/Graphics/Icon_event_fluid.png",
            "/Graphics/Icon_event_GreenCurveHigher.png",
            "/Graphics/Icon_event_GreenCurveLower.png",
            "/Graphics/Icon_event_Immobilization.png",
            "/Graphics/Icon_event_IVaccess.png",
            "/Graphics/Icon_event_OpenAirwayInfant.png",
            "/Graphics/Icon_event_Pain.png",
            "/Graphics/Icon_event_PAT.png",
            "/Graphics/Icon_event_PEA.png",
            "/Graphics/Icon_event_RedCurveHigher.png",
            "/Graphics/Icon_event_RedCurveLower.png",
            "/Graphics/Icon_event_ROSC.png",
            "/Graphics/Icon_event_sinus.png",
            "/Graphics/Icon_event_stethoscope.png",
            "/Graphics/Icon_event_Trauma.png",
            "/Graphics/Icon_event_VentillationsInfant.png",
            "/Graphics/Icon_event_vf.png",
            "/Graphics/Icon_event_Bleeding.png",
            "/Graphics/Icon_event_CallForHelp.png",
            "/Graphics/Icon_event_CheckEquipment.png",
            "/Graphics/Icon_event_Checklist.png",
            "/Graphics/Icon_event_Checkmark.png",
            "/Graphics/Icon_event_Cricothyrotomy.png",
            "/Graphics/Icon_event_Heart.png",
            "/Graphics/Icon_event_Monitoring.png",
            "/Graphics/Icon_event_PatientEducation.png",
            "/Graphics/Icon_event_SafetyPrecautions.png",
            "/Graphics/Icon_event_SemiConscious.png",
            "/Graphics/Icon_event_TransferPatient.png",
            "/Graphics/Icon_event_Triage.png",
            "/Graphics/Icon_event_Wrong.png"
        };
        /// <summary>
        /// Exposes the same array instance that both conversions read, for example as a list of
        /// choices for an icon picker.
        /// </summary>
        public string[] Sources
        {
            get { return iconSource; }
        }

        /// <summary>
        /// Index to path. A null value gives null. Any other value must be a boxed int, or the cast
        /// throws. An index past the last entry gives null. For example, 1 yields
        /// "/Graphics/Icon_Event_A.png".
        /// </summary>
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;
            int index = (int)value;
            if (index >= iconSource.Length)
                return null;
            return iconSource[index];
        }

        /// <summary>
        /// Path to index, by a linear scan that compares strings exactly and case-sensitively and
        /// returns the first match. A null value gives null. A non-null value must be a string, or
        /// the cast throws.
        /// </summary>
        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            if (value == null)
                return null;
            for (var i = 0; i < iconSource.Length; i++)
            {
                if (iconSource[i] == (string)value)
                {
                    return i;
                }
            }
            // An unmatched path falls back to 0, the same index as the first entry in the table.
            return 0;
        }
    }
}
