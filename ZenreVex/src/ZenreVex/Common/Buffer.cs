namespace ZenreVex.Common
{
    /// <summary>
    /// The editors' in-program clipboard for copied items (list rows, tree items).
    /// </summary>
    public static class Buffer
    {
        private static object data;

        public static void SetData(object value) => data = value;

        public static bool HasData<T>() => data is T;

        public static T GetData<T>() => data is T value ? value : default(T);
    }
}
