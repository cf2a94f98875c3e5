/*
 * Sets inspector values by reflection, public or [SerializeField] private, up the base-class chain,
 * as Unity's scene loading does.
 */
using System;
using System.Reflection;

namespace Host
{
    public static class Inspector
    {
        /// <summary>
        /// Set walks from the runtime type up through each base type, asking each level only for
        /// fields it declares itself, so a private field declared on a base class is still found.
        /// Static fields match too. When a name is declared at more than one level, the one nearest
        /// the runtime type wins. Set returns target, so calls can be chained.
        /// </summary>
        public static T Set<T>(T target, string field, object value)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null)
                {
                    f.SetValue(target, value);
                    return target;
                }
            }
            // Reached once the walk has passed object with no level declaring the name.
            throw new MissingFieldException(target.GetType().Name, field);
        }

        /// <summary>
        /// At each level a field is tried before a property of the same name.
        /// </summary>
        public static object Get(object target, string field)
        {
            for (Type t = target.GetType(); t != null; t = t.BaseType)
            {
                FieldInfo f = t.GetField(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (f != null)
                    return f.GetValue(target);
                PropertyInfo p = t.GetProperty(field, BindingFlags.Instance | BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly);
                if (p != null)
                    return p.GetValue(target);
            }
            throw new MissingFieldException(target.GetType().Name, field);
        }
    }
}
