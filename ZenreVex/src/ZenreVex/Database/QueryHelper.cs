/*
 * Builds a PostgreSQL query that fetches hand histories by Id, in the order the Ids were given.
 * handIds must not be empty, because Remove would then get a start of -1 and throw.
 */
using System.Collections.Generic;
using System.Text;

namespace ZenreVex.Database
{
    public class QueryHelper
    {
        public static string GetHandsQueryString(IEnumerable<int> handIds)
        {
            StringBuilder ids = new StringBuilder();
            foreach (int id in handIds)
            {
                ids.Append(id);
                ids.Append(",");
            }
            ids.Remove(ids.Length - 1, 1);


            //достаём в правильном порядке (с помощью POSITION)
            StringBuilder q = new StringBuilder("select hh_id, room_id,hh from handhistory WHERE hh_id IN (");
            q.Append(ids);
            // For Ids 7,3 the list becomes ",7,3,". The text ",7," sits at position 1 and ",3," at
            // position 3, so hand 7 sorts first.
            q.Append(") ORDER BY POSITION(',' || hh_id::text || ',' in ',");
            q.Append(ids);
            q.Append(",')");

            return q.ToString();
        }
    }
}
