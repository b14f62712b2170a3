/*
 * Compares two objects member by member with CompareNetObjects and returns the library's result.
 */
using System.Collections.Generic;
using KellermanSoftware.CompareNetObjects;

namespace ZenreVex.Common
{
    public class CompareHelper
    {
        public static ComparisonResult Compare(object object1, object object2, 
            List<string> ignoredProperties = null, 
            List<System.Type> ignoredAttributes = null, 
            bool ignoreTypes = false)
        {
            // CompareIgnoreAttribute is always ignored, and any extra attributes are added to it.
            var attributes = new List<System.Type>{typeof(CompareIgnoreAttribute)};
            if (ignoredAttributes != null)
            {
                attributes.AddRange(ignoredAttributes);
            }
            // Static members and the listed member names are skipped, and comparison stops after
            // five differences, so the result reports at most five.
            var config = new ComparisonConfig
            {
                CompareStaticFields = false,
                CompareStaticProperties = false,
                MembersToIgnore = ignoredProperties ?? new List<string>(),
                IgnoreObjectTypes = ignoreTypes,
                AttributesToIgnore = attributes,
                MaxDifferences = 5
            };
            CompareLogic compareLogic = new CompareLogic(config);

            return compareLogic.Compare(object1, object2);
        }
    }
    
}
