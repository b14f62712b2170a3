using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Common;
using ProtoBuf;
using ZenreVex.Config;

namespace ZenreVex.Common
{
    /// <summary>
    /// The colour picker's palette and the colours picked last (newest first), stored at
    /// Config\ColorPicker.cg. Colours are "#AARRGGBB" strings.
    /// </summary>
    [ProtoContract]
    public class ConfigColorPicker : SingleFileObject<ConfigColorPicker>
    {
        private const int LastSelectionSize = 12;

        private static ConfigColorPicker instance;

        public static ConfigColorPicker I => instance ?? (instance = new ConfigColorPicker().Load());

        public static List<string> AvailableColors = new List<string>
        {
            "#FFFFFFFF", "#FFC0C0C0", "#FF808080", "#FF404040", "#FF000000",
            "#FFFF0000", "#FFFF8000", "#FFFFFF00", "#FF80FF00", "#FF00FF00",
            "#FF00FF80", "#FF00FFFF", "#FF0080FF", "#FF0000FF", "#FF8000FF",
            "#FFFF00FF", "#FFFF0080", "#FF800000", "#FF808000", "#FF008000",
            "#FF008080", "#FF000080", "#FF800080", "#FFFFC0C0", "#FFC0FFC0",
        };

        [ProtoMember(1)]
        public List<string> LastSelectedColors = new List<string>();

        private ObservableCollection<string> lastSelectedColorsObservable;

        public ConfigColorPicker() : base(new SaveLoadObjectProto(), $@"{Directories.Config}\ColorPicker.cg") { }

        /// <summary>
        /// The last picked colours as one collection shared by every open picker.
        /// </summary>
        public ObservableCollection<string> LastSelectedColorsObservable =>
            lastSelectedColorsObservable ?? (lastSelectedColorsObservable = new ObservableCollection<string>(LastSelectedColors));

        /// <summary>
        /// Puts the colour first, removing an earlier occurrence and the oldest colour past the
        /// list size.
        /// </summary>
        public void AddToLastSelection(string color)
        {
            LastSelectedColors.Remove(color);
            LastSelectedColors.Insert(0, color);
            if (LastSelectedColors.Count > LastSelectionSize)
                LastSelectedColors.RemoveRange(LastSelectionSize, LastSelectedColors.Count - LastSelectionSize);

            var observable = LastSelectedColorsObservable;
            observable.Remove(color);
            observable.Insert(0, color);
            while (observable.Count > LastSelectionSize)
                observable.RemoveAt(observable.Count - 1);
        }
    }
}
