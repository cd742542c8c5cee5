/*
 * Conversion helpers on the shell view model for values read from XML. They turn lists into
 * observable collections, encode and decode a pair of etCO2 waveform slopes as a short code
 * string, and read elements that may hold either a boolean or an integer.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel.Composition;
using System.Dynamic;
using System.Windows;
using System.Xml.Linq;
using Caliburn.Micro;
using ICSharpCode.SharpZipLib.Zip;
using VS2ThemeEditor.Model;
using System.Collections.Concurrent;

namespace VS2ThemeEditor
{
    public partial class ShellViewModel : Screen
    {
        private ObservableCollection<T> CollectionFromList<T>(List<T> list)
        {
            ObservableCollection<T> coll = new ObservableCollection<T>();
            list.ForEach(x => coll.Add(x));
            return coll;
        }
        /// <summary>
        /// Buckets each slope into a digit: exactly 100 gives 3, 50 to 99 gives 2, and anything
        /// else gives 1. For example, slopes 100 and 60 produce "IN3EX2". If either slope is null,
        /// the result is null.
        /// </summary>
        private string etCO2WaveToString(int? inSlope, int? exSlope)
        {
            if (inSlope != null && exSlope != null)
            {
                return string.Format("IN{0}EX{1}",
                    inSlope == 100 ? 3 : inSlope >= 50 ? 2 : 1,
                    exSlope == 100 ? 3 : exSlope >= 50 ? 2 : 1);
            }
            return null;
        }
        /// <summary>
        /// Reads the digit after "IN" (index 2) or after "IN?EX" (index 5). Decoding is lossy: a
        /// slope of 30 encodes as 1 and comes back as 4.
        /// </summary>
        private int etCO2FromString(string waveString, bool isInspiration)
        {
            if (waveString == null)
                return 0;
            int charIdx = isInspiration ? 2 : 5;

            switch (waveString.Substring(charIdx, 1))
            {
                case "3": return 100;
                case "2": return 50;
                case "1": return 4;
                default: return 0;
            }
        }
        /// <summary>
        /// Both a null element and unparseable text give null. "True" gives 1, and "7" gives 7.
        /// </summary>
        private int? GetIntFromBoolIntString(XElement element)
        {
            string text = element?.Value;
            if (bool.TryParse(text, out bool outBool))
                return outBool ? 1 : 0;
            if (int.TryParse(text, out int outInt))
                return outInt;
            return null;
        }

        /// <summary>
        /// An integer counts as true only when it equals 1, so "2" reads as false.
        /// </summary>
        private bool? GetBoolFromBoolIntString(XElement element)
        {
            string text = element?.Value;
            if (bool.TryParse(text, out bool outBool))
                return outBool;
            if (int.TryParse(text, out int outInt))
                return outInt == 1;
            return null;
        }
    }
}
