/*
 * Presents a chosen subset of T's public instance properties as a string-keyed dictionary over one
 * object. _properties holds the selected names, and the shared reflection table maps a name in any
 * casing to its PropertyInfo. Reads invoke getters on Original and writes invoke setters, so
 * writing through the projection changes Original itself.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace Renlerio.Core.Models
{
    public class Projection<T> : IDictionary<string, object>
    {
        private readonly List<string> _properties;
        /// <summary>
        /// Built once per closed type T and matched case-insensitively, so "name" finds a property
        /// declared as Name.
        /// </summary>
        private static readonly Dictionary<string, PropertyInfo> PropertyLookup = typeof(T)
            .GetProperties(BindingFlags.Public | BindingFlags.Instance)
            .ToDictionary(p => p.Name, p => p, StringComparer.OrdinalIgnoreCase);

        public Projection(T original, IEnumerable<string> properties)
        {
            // Names are not checked against T here; duplicates are kept and counted, and an
            // unknown name fails only when its value is read.
            _properties = properties.ToList();
            Original = original;
        }



        public T Original { get; }

        public int Count => _properties.Count;

        public bool IsReadOnly => false;

        /// <summary>
        /// Returns the live list with names in the casing supplied, whereas enumeration and CopyTo
        /// use each property's declared name.
        /// </summary>
        public ICollection<string> Keys => _properties;

        /// <summary>
        /// Evaluated on each access into a new list, so it is a snapshot of the current property
        /// values.
        /// </summary>
        public ICollection<object> Values => _properties.Select(p => PropertyLookup[p].GetMethod.Invoke(Original, null)).ToList();

        public object this[string key]
        {
            get
            {
                if (!_properties.Contains(key, StringComparer.OrdinalIgnoreCase))
                {
                    throw new KeyNotFoundException(string.Format(CoreStrings.ProjectionDoesNotContainKey, key));
                }
                return PropertyLookup[key].GetMethod.Invoke(Original, null);
            }
            set
            {
                Add(key, value);
            }
        }

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator()
        {
            foreach (var name in _properties)
            {
                var pi = PropertyLookup[name];
                yield return new KeyValuePair<string, object>(pi.Name, pi.GetMethod.Invoke(Original, null));
            }
        }

        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();

        public void Add(KeyValuePair<string, object> item)
        {
            Add(item.Key, item.Value);
        }

        /// <summary>
        /// Only empties the selection; Original's property values are untouched.
        /// </summary>
        public void Clear()
        {
            _properties.Clear();
        }

        public bool Contains(KeyValuePair<string, object> item)
        {
            // Values are compared with object.Equals, so boxed numbers and strings match by value.
            return _properties.Contains(item.Key, StringComparer.OrdinalIgnoreCase) && Equals(this[item.Key], item.Value);
        }

        public void CopyTo(KeyValuePair<string, object>[] array, int arrayIndex)
        {
            foreach (var name in _properties)
            {
                var pi = PropertyLookup[name];
                // Writes Count entries starting at arrayIndex.
                array[arrayIndex] = new KeyValuePair<string, object>(pi.Name, pi.GetMethod.Invoke(Original, null));
                arrayIndex++;
            }
        }

        public bool Remove(KeyValuePair<string, object> item)
        {
            // Matches the key case-sensitively and ignores the pair's value, unlike
            // Remove(string).
            return _properties.Remove(item.Key);
        }

        /// <summary>
        /// Unlike Dictionary.Add, an existing key is overwritten rather than rejected; the setter
        /// runs before the key is recorded.
        /// </summary>
        public void Add(string key, object value)
        {
            if (PropertyLookup.TryGetValue(key, out var prop))
            {
                prop.SetMethod.Invoke(Original, new[] { value });
                if (!_properties.Contains(key, StringComparer.OrdinalIgnoreCase))
                {
                    _properties.Add(key);
                }
                return;
            }

            throw new ArgumentException(string.Format(CoreStrings.PropertyDoesNotExistOnClass, key, typeof(T).FullName));
        }

        public bool ContainsKey(string key)
        {
            return _properties.Contains(key, StringComparer.OrdinalIgnoreCase);
        }

        public bool Remove(string key)
        {
            return _properties.RemoveAll(p => p.Equals(key, StringComparison.OrdinalIgnoreCase)) > 0;
        }

        public bool TryGetValue(string key, out object value)
        {
            if (!_properties.Contains(key, StringComparer.OrdinalIgnoreCase))
            {
                value = null;
                return false;
            }
            value = PropertyLookup[key].GetMethod.Invoke(Original, null);
            return true;
        }
    }
}
