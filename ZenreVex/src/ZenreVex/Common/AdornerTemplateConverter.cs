using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;

namespace ZenreVex.Common
{
    /// <summary>
    /// Chooses the drag preview template by what is dragged: the first of the templates whose
    /// DataType is the type (or a base type) of an object in the payload.
    /// </summary>
    public class AdornerTemplateConverter
    {
        public List<DataTemplate> Templates { get; } = new List<DataTemplate>();

        public DataTemplate Convert(DragInfo dragInfo)
        {
            return Templates.FirstOrDefault(template => template.DataType is Type type && dragInfo.Datas.Keys.Any(type.IsAssignableFrom));
        }
    }
}
