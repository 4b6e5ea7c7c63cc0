// Stand-in for DevExpress XPO: how a persistent class maps onto its SQLite table, and how values
// are stored in its columns. Reads no environment variables.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Globalization;
using System.Linq;
using System.Reflection;

namespace DevExpress.Xpo
{
    /// <summary>
    /// A persistent class's table: named after the class, key column "Oid", and one column for each
    /// public read/write property (other than Oid), named after the property. Simple values are
    /// stored as INTEGER, REAL or TEXT; a reference to another persistent object as its Oid.
    /// </summary>
    internal sealed class ClassInfo
    {
        private static readonly Dictionary<Type, ClassInfo> Cache = new Dictionary<Type, ClassInfo>();
        private static readonly CultureInfo Invariant = CultureInfo.InvariantCulture;

        private ClassInfo(Type type)
        {
            this.Type = type;
            this.TableName = type.Name;
            var members = new List<PropertyInfo>();
            foreach (var p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance))
            {
                if (p.Name == nameof(XPObject.Oid) || p.GetIndexParameters().Length > 0 || p.GetGetMethod() == null || p.GetSetMethod() == null)
                {
                    continue;
                }
                if (!IsStorable(p.PropertyType))
                {
                    throw new NotSupportedException($"The property {type.Name}.{p.Name} of type {p.PropertyType} cannot be stored.");
                }
                members.Add(p);
            }
            this.Members = members;
        }

        public Type Type { get; }

        public string TableName { get; }

        public IList<PropertyInfo> Members { get; }

        public string QuotedTable
        {
            get
            {
                return Quote(this.TableName);
            }
        }

        public static ClassInfo Get(Type type)
        {
            if (type == null || !typeof(XPObject).IsAssignableFrom(type) || type.IsAbstract)
            {
                throw new ArgumentException($"{type} is not a persistent class (a non-abstract XPObject).");
            }
            lock (Cache)
            {
                if (!Cache.TryGetValue(type, out var info))
                {
                    info = new ClassInfo(type);
                    Cache.Add(type, info);
                }
                return info;
            }
        }

        public static bool IsReference(Type type)
        {
            return typeof(XPObject).IsAssignableFrom(type);
        }

        public static string Quote(string identifier)
        {
            return "\"" + identifier.Replace("\"", "\"\"") + "\"";
        }

        public PropertyInfo FindMember(string name)
        {
            return this.Members.FirstOrDefault(m => m.Name == name);
        }

        /// <summary>
        /// The quoted column of a property named in a criteria; Oid or a persistent property.
        /// </summary>
        public string QuotedColumn(string propertyName)
        {
            if (propertyName != nameof(XPObject.Oid) && this.FindMember(propertyName) == null)
            {
                throw new ArgumentException($"'{propertyName}' is not a persistent property of {this.TableName}.");
            }
            return Quote(propertyName);
        }

        /// <summary>
        /// The value kept in a column for <paramref name="value"/>: a persistent object becomes its
        /// Oid (NULL while it is unsaved), bool and enums integers, DateTime and decimal invariant
        /// text, Size the text "W,H".
        /// </summary>
        public static object ToDb(object value)
        {
            switch (value)
            {
                case null:
                    return DBNull.Value;
                case XPObject o:
                    return o.Oid > 0 ? (object)(long)o.Oid : DBNull.Value;
                case ReferenceKey k:
                    return (long)k.Oid;
                case string s:
                    return s;
                case bool b:
                    return b ? 1L : 0L;
                case Enum e:
                    return Convert.ToInt64(e, Invariant);
                case DateTime d:
                    return d.ToString("yyyy-MM-dd HH:mm:ss.fffffff", Invariant);
                case decimal m:
                    return m.ToString(Invariant);
                case Size size:
                    return size.Width.ToString(Invariant) + "," + size.Height.ToString(Invariant);
                case double _:
                case float _:
                    return Convert.ToDouble(value, Invariant);
                case int _:
                case long _:
                case short _:
                case byte _:
                case uint _:
                case ushort _:
                case sbyte _:
                    return Convert.ToInt64(value, Invariant);
                default:
                    throw new NotSupportedException($"A value of type {value.GetType()} cannot be stored.");
            }
        }

        /// <summary>
        /// The property value for a column value. A reference becomes a ReferenceKey that the
        /// owning object resolves when the property is first read.
        /// </summary>
        public static object FromDb(object raw, Type type)
        {
            var underlying = Nullable.GetUnderlyingType(type);
            var t = underlying ?? type;
            if (raw == null || raw is DBNull)
            {
                return type.IsValueType && underlying == null ? Activator.CreateInstance(type) : null;
            }
            if (IsReference(t))
            {
                return new ReferenceKey(Convert.ToInt32(raw, Invariant));
            }
            if (t == typeof(string))
            {
                return Convert.ToString(raw, Invariant);
            }
            if (t == typeof(bool))
            {
                return Convert.ToInt64(raw, Invariant) != 0;
            }
            if (t.IsEnum)
            {
                return Enum.ToObject(t, Convert.ToInt64(raw, Invariant));
            }
            if (t == typeof(DateTime))
            {
                return raw is DateTime dt ? dt : DateTime.Parse(Convert.ToString(raw, Invariant), Invariant);
            }
            if (t == typeof(Size))
            {
                var parts = Convert.ToString(raw, Invariant).Split(',');
                if (parts.Length == 2 && int.TryParse(parts[0].Trim(), NumberStyles.Integer, Invariant, out var w) && int.TryParse(parts[1].Trim(), NumberStyles.Integer, Invariant, out var h))
                {
                    return new Size(w, h);
                }
                return Size.Empty;
            }
            return Convert.ChangeType(raw, t, Invariant);
        }

        /// <summary>
        /// Whether two property values are the same: persistent objects by identity, or by Oid
        /// against a not yet resolved reference; other values by Equals.
        /// </summary>
        public static bool Same(object a, object b)
        {
            if (a is XPObject || a is ReferenceKey || b is XPObject || b is ReferenceKey)
            {
                if (a == null || b == null)
                {
                    return a == null && b == null;
                }
                if (a is XPObject x && b is XPObject y)
                {
                    return ReferenceEquals(x, y);
                }
                var oa = KeyOf(a);
                return oa > 0 && oa == KeyOf(b);
            }
            return Equals(a, b);
        }

        private static int KeyOf(object value)
        {
            return value is XPObject o ? o.Oid : ((ReferenceKey)value).Oid;
        }

        private static bool IsStorable(Type type)
        {
            var t = Nullable.GetUnderlyingType(type) ?? type;
            return t == typeof(string) || t == typeof(bool) || t.IsEnum || t == typeof(DateTime) || t == typeof(decimal)
                || t == typeof(Size) || t == typeof(double) || t == typeof(float) || t == typeof(int) || t == typeof(long)
                || t == typeof(short) || t == typeof(byte) || IsReference(t);
        }
    }

    /// <summary>
    /// The Oid of a referenced object that has not been read yet.
    /// </summary>
    internal sealed class ReferenceKey
    {
        public ReferenceKey(int oid)
        {
            this.Oid = oid;
        }

        public int Oid { get; }
    }
}
