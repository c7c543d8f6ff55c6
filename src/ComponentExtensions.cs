/*
 * Copies state from one Unity component into another of the same runtime type by reflection, and
 * uses that copy to add a duplicate of an existing component to a GameObject. GetCopyOf tries to
 * write each writable public instance property and copies each public instance field, and
 * AddComponent pairs a fresh AddComponent<T> with that copy.
 */
using UnityEngine;

public static class ComponentExtensions
{
    /// <summary>
    /// 拷贝组件
    /// </summary>
    /// <typeparam name="T">组件类型</typeparam>
    /// <param name="comp">复制到的</param>
    /// <param name="other">复制源</param>
    public static T GetCopyOf<T>(this T comp, T other) where T : Component
    {
        // DeclaredOnly limits the copy to members declared on the runtime type itself, so public
        // members inherited from base classes such as Component are not copied.
        const System.Reflection.BindingFlags flags = System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Default | System.Reflection.BindingFlags.DeclaredOnly;

        var type = comp.GetType();
        var otherType = other.GetType();

        if (type != otherType)
        {
            Debug.LogError(
                string.Format("The type \"{0}\" of \"{1}\" does not match the type \"{2}\" of \"{3}\"!",
                              type.AssemblyQualifiedName,
                              comp,
                              otherType.AssemblyQualifiedName,
                              other)
                );
            return default(T);
        }

        var propertyInfos = type.GetProperties(flags);

        foreach (var propertyInfo in propertyInfos)
        {
            if (!propertyInfo.CanWrite)
            {
                continue;
            }

            try
            {
                // A property whose getter or setter throws is skipped; the field loop below has no
                // such guard.
                propertyInfo.SetValue(comp, propertyInfo.GetValue(other, null), null);
            }
            catch { continue; }
        }

        var fieldInfos = type.GetFields(flags);

        foreach (var fieldInfo in fieldInfos)
        {
            fieldInfo.SetValue(comp, fieldInfo.GetValue(other));
        }

        return comp;
    }

    public static T AddComponent<T>(this GameObject go, T toAdd) where T : Component
    {
        return go.AddComponent<T>().GetCopyOf(toAdd);
    }
}
