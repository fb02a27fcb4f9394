using System;
using System.Collections.Concurrent;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Reflection;

namespace Monitor.Shared.Extensions
{
    public static class EditCopyExtensions
    {
        /// <summary>
        /// Copies every public readable and writable property by reflection rather
        /// than by name, so a property added later is copied too. A nullable is a
        /// property like any other, and is copied as one.
        /// 
        /// Only the top level: what a page edits is a flat record, and recursing would
        /// mean copying a whole tenant tree to edit one of its records.
        /// </summary>
        public static T EditCopy<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties)] T>(this T source) where T : class, new()
        {
            var copy = new T();

            foreach (var property in PropertiesOf<T>())
                property.SetValue(copy, property.GetValue(source));

            return copy;
        }

        static readonly ConcurrentDictionary<Type, PropertyInfo[]> Copyable = new();

        static PropertyInfo[] PropertiesOf<[DynamicallyAccessedMembers(DynamicallyAccessedMemberTypes.PublicProperties)] T>()
        {
            if (Copyable.TryGetValue(typeof(T), out var cached))
                return cached;

            var properties = typeof(T)
                .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.CanWrite && p.GetIndexParameters().Length == 0)
                .ToArray();

            // Two threads may both build the array for one type, and the last write wins.
            Copyable[typeof(T)] = properties;

            return properties;
        }
    }
}
