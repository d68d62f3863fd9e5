// Stand-in for Android.Content.Res.Resources: a resource string by its id: the id's name in the app's
// Resource.String class, then that string's value in the head's resource values (its name when it has none).
using System;
using System.Linq;
using System.Reflection;

namespace Android.Content.Res
{
    public class Resources
    {
        public static string GetString(int resId)
        {
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try { types = assembly.GetTypes(); }
                catch (ReflectionTypeLoadException e) { types = e.Types.Where(t => t != null).ToArray(); }
                foreach (var type in types.Where(t => t.Name == "String" && t.DeclaringType?.Name == "Resource"))
                {
                    var field = type.GetFields(BindingFlags.Public | BindingFlags.Static)
                        .FirstOrDefault(f => f.FieldType == typeof(int) && (int)f.GetValue(null) == resId);
                    if (field != null)
                        return Android.Content.PM.AppPackage.String(field.Name) ?? field.Name;
                }
            }
            throw new NotFoundException("String resource ID #0x" + resId.ToString("x"));
        }

        public class NotFoundException : Exception
        {
            public NotFoundException(string message)
                : base(message)
            {
            }
        }
    }
}
