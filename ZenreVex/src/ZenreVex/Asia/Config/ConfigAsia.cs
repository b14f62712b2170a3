using System;
using Common;

namespace ZenreVex.Asia.Config
{
    /// <summary>
    /// Persists the user-relevance flag in Config\Asia.cg under the current directory.
    /// </summary>
    [Serializable]
    public class ConfigAsia : SingleFileObject<ConfigAsia>
    {
        private static ConfigAsia _i;
        /// <summary>
        /// Loaded from disk on first access and cached after that.
        /// </summary>
        public static ConfigAsia Instance => _i ?? (_i = new ConfigAsia().Load());

        [ProtoBuf.ProtoMember(1)]
        public bool IsRelevantToUser = false;

        public ConfigAsia() : base(new SaveLoadObjectXML(), Environment.CurrentDirectory + "\\Config\\Asia.cg")
        {
        }

        /// <summary>
        /// Saves only when the flag actually changes from false to true, so repeated calls don't
        /// rewrite the file.
        /// </summary>
        public void SetIsRelevantToUserOnce()
        {
            if (!IsRelevantToUser)
            {
                IsRelevantToUser = true;
                Save();
            }
        }
    }
}
