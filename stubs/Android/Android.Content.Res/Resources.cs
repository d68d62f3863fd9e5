// Stand-in for Android.Content.Res.Resources: a resource string by its id. The head ships no string
// values, so a string reads as its name in the app's Resource.String class (found by the id).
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
                        return field.Name;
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
