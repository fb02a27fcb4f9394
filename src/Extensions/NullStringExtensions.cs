/*
 * Replaces null string properties with empty strings throughout an object graph, in place, by
 * reflection. It follows string properties, reference-type properties whose namespace starts with
 * "Monitor.", and generic collections with such a type argument. Property lists are cached per
 * runtime type, and the same object is returned for chaining.
 */
using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Monitor.Shared.Extensions
{
    public static class NullStringExtensions
    {
        /// <summary>
        /// Returns the object with every null string it can reach set to the
        /// empty string.
        /// 
        /// Walks the object's public properties rather than fixed field names -
        /// into the program's own types and collections of them - so it keeps
        /// coalescing whatever a type gains.
        /// </summary>
        public static T CoalesceNullStrings<T>(this T obj) where T : class
        {
            Restore(obj, new HashSet<object>(ReferenceEqualityComparer.Instance));
            return obj;
        }

        static void Restore(object? obj, HashSet<object> seen)
        {
            // Reference equality, not Equals, decides whether an object was already seen, so
            // cycles and shared objects are visited once.
            if (obj is null || !seen.Add(obj))
                return;

            foreach (var property in RelevantPropertiesOf(obj.GetType()))
            {
                var value = property.GetValue(obj);

                if (property.PropertyType == typeof(string))
                {
                    // A get-only string stays null; a non-null one is left unchanged.
                    if (value is null && property.CanWrite)
                        property.SetValue(obj, string.Empty);

                    continue;
                }

                // A null collection stays null; each item is visited, and null items stop at the
                // check above.
                if (value is IEnumerable enumerable)
                {
                    foreach (var item in enumerable)
                        Restore(item, seen);

                    continue;
                }

                Restore(value, seen);
            }
        }

        static readonly ConcurrentDictionary<Type, PropertyInfo[]> Relevant = new();

        static PropertyInfo[] RelevantPropertiesOf(Type type)
            => Relevant.GetOrAdd(type, t => t
                .GetProperties(BindingFlags.Public | BindingFlags.Instance)
                .Where(p => p.CanRead && p.GetIndexParameters().Length == 0)
                .Where(p => p.PropertyType == typeof(string) || IsOurs(p.PropertyType) || IsCollectionOfOurs(p.PropertyType))
                .ToArray());

        /// <summary>
        /// Types outside that namespace prefix are neither walked nor changed, even if they hold
        /// strings.
        /// </summary>
        static bool IsOurs(Type type)
            => !type.IsValueType && type != typeof(string) && (type.Namespace?.StartsWith("Monitor.") ?? false);

        static bool IsCollectionOfOurs(Type type)
            => type != typeof(string)
                && typeof(IEnumerable).IsAssignableFrom(type)
                && type.IsGenericType
                && type.GetGenericArguments().Any(IsOurs);
    }
}
