using System.Collections.Generic;

namespace Common
{
    public static class UniqueNameHelper
    {
        /// <summary>
        /// The name itself when it's free, else the first free of "name 2", "name 3", ...
        /// </summary>
        public static string CreateNewName(string name, List<string> usedNames)
        {
            var newName = name;
            for (var i = 2; usedNames.Contains(newName); i++)
                newName = $"{name} {i}";

            return newName;
        }
    }
}
