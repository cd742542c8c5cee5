/*
 * Deep-copies an object graph by reflection. Clone starts DeepCopy with a table that compares keys
 * by reference. DeepCopy copies arrays element by element, and copies other objects field by field
 * up the chain of base types, without running their constructors. The table maps each source it
 * has visited to its copy, so references that are shared stay shared in the copy and cycles end.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;
using System.Runtime.Serialization;

namespace VS2ThemeEditor
{
    public static class Extensions
    {
        /// <summary>
        /// Deep copy of every field, so the copy shares no object with its source. Event
        /// subscribers are not taken along: a copied delegate field is left null.
        /// </summary>
        public static T Clone<T>(this T source)
        {
            return (T)DeepCopy(source, new Dictionary<object, object>(new ReferenceComparer()));
        }

        private static object DeepCopy(object source, Dictionary<object, object> copies)
        {
            if (source == null || source is Delegate)
                return null;
            var type = source.GetType();
            if (type.IsPrimitive || type.IsEnum || source is string || source is decimal)
                return source;
            // This lookup comes after the value-like cases, so boxed primitives, enums and strings
            // are returned as they are and never stored.
            if (copies.TryGetValue(source, out object done))
                return done;

            if (source is Array array)
            {
                var copiedArray = (Array)array.Clone();
                // The copy is stored before the elements are copied, so an element that points
                // back at this array gets the copy.
                copies[source] = copiedArray;
                // Arrays of primitives are already complete after Clone. Any other array, e.g.
                // string[], sends each element through DeepCopy.
                if (!type.GetElementType().IsPrimitive)
                    for (var i = 0; i < array.Length; i++)
                        copiedArray.SetValue(DeepCopy(array.GetValue(i), copies), i);
                return copiedArray;
            }

            var copy = FormatterServices.GetUninitializedObject(type);
            // The copy is stored before its fields are filled, for the same reason as with arrays.
            copies[source] = copy;
            for (var t = type; t != null; t = t.BaseType)
            {
                foreach (var field in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    field.SetValue(copy, DeepCopy(field.GetValue(source), copies));
                }
            }
            return copy;
        }

        private class ReferenceComparer : IEqualityComparer<object>
        {
            public new bool Equals(object x, object y) { return ReferenceEquals(x, y); }
            public int GetHashCode(object obj) { return RuntimeHelpers.GetHashCode(obj); }
        }
    }
}
