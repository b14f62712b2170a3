using System;
using System.Collections.Generic;
using Common;
using ProtoBuf;
using ZenreVex.Model;

namespace ZenreVex.Config
{
    /// <summary>
    /// The colour markers the user can choose from. Without a saved list the default markers (one
    /// for regulars, one for fish) are used.
    /// </summary>
    [ProtoContract]
    public class ConfigColorMarkers : SingleFileObject<ConfigColorMarkers>
    {
        #region Static

        private static ConfigColorMarkers _instance;
        public static ConfigColorMarkers I
        {
            get
            {
                if (_instance == null)
                {
                    var config = new ConfigColorMarkers().Load();
                    _instance = config.ColorMarkers.Count == 0 ? config.Default() : config;
                }
                return _instance;
            }
        }

        /// <summary>
        /// Shown when a player has no marker of its own.
        /// </summary>
        public static readonly ColorMarker EmptyColorMarker = new ColorMarker { Id = Guid.Empty, Name = "", Color = "#00000000" };

        #endregion Static

        [ProtoMember(1)]
        public List<ColorMarker> ColorMarkers = new List<ColorMarker>();

        public ConfigColorMarkers()
            : base(new SaveLoadObjectProto(), Environment.CurrentDirectory + "\\Config\\ColorMarkers.cg")
        { }

        public ConfigColorMarkers Default()
        {
            ColorMarkers = new List<ColorMarker>
            {
                new ColorMarker { Id = new Guid("00000000-0000-0000-0000-000000000001"), Name = "Reg", Color = "#FFFF0000", IsReg = true },
                new ColorMarker { Id = new Guid("00000000-0000-0000-0000-000000000002"), Name = "Fish", Color = "#FF00FF00", IsReg = false },
            };
            return this;
        }
    }
}
