// Stand-in for the Boo and UnityScript runtime members (Boo.Lang.dll, UnityScript.Lang.dll) that the scripts
// decompiled from UnityScript call (engine stand-in: plain, called members only).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;

namespace Boo.Lang
{
    // The scripts import this namespace without naming a type from it.
    internal static class Namespace { }
}

namespace Boo.Lang.Runtime
{
    public static class RuntimeServices
    {
        static string Str(object o) { return Convert.ToString(o, CultureInfo.InvariantCulture); }
        public static string op_Addition(string lhs, string rhs) { return lhs + rhs; }
        public static string op_Addition(string lhs, object rhs) { return lhs + Str(rhs); }

        // Equality as UnityScript sees it: a destroyed engine object equals null.
        public static bool EqualityOperator(object lhs, object rhs)
        {
            if (lhs is UnityEngine.Object a && (rhs == null || rhs is UnityEngine.Object)) return a == (UnityEngine.Object)rhs;
            if (rhs is UnityEngine.Object b && lhs == null) return b == null;
            return Equals(lhs, rhs);
        }

        public static object Coerce(object value, Type toType)
        {
            if (value == null || toType.IsInstanceOfType(value)) return value;
            if (value is IConvertible && typeof(IConvertible).IsAssignableFrom(toType)) return Convert.ChangeType(value, toType, CultureInfo.InvariantCulture);
            return value;
        }
    }
}

namespace UnityScript.Lang
{
    // UnityScript's dynamic Array, backed by a list.
    public class Array : IEnumerable
    {
        readonly List<object> m_Items = new List<object>();

        public Array() { }
        public static explicit operator Array(UnityEngine.Object[] items)
        {
            var a = new Array();
            a.m_Items.AddRange(items);
            return a;
        }

        public object this[int index] { get { return m_Items[index]; } set { m_Items[index] = value; } }
        public void Push(object value) { m_Items.Add(value); }
        public IEnumerator GetEnumerator() { return m_Items.GetEnumerator(); }
    }

    public static class Extensions
    {
        public static int get_length(System.Array a) { return a.Length; }
    }

    public static class UnityRuntimeServices
    {
        public static IEnumerator GetEnumerator(object obj) { return obj is IEnumerable e ? e.GetEnumerator() : new object[0].GetEnumerator(); }
        // UnityScript writes a changed loop variable back through this; the scripts change none.
        public static void Update(IEnumerator e, object newValue) { }
    }
}
