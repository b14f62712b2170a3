using System.Reflection;

namespace Common
{
    /// <summary>
    /// Reads a text of a resources class (a Properties designer class) by the name of its property;
    /// a name the class has no text for is returned as it is.
    /// </summary>
    public static class PropertiesHelper<T>
    {
        public static string GetValue(string name)
        {
            var property = typeof(T).GetProperty(name, BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic);
            return property?.GetValue(null) as string ?? name;
        }
    }
}
