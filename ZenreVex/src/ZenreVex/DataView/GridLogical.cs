using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace ZenreVex.DataView
{
    /// <summary>
    /// A logical Grid: its row and column definitions become those of the Grid it builds.
    /// </summary>
    public class GridLogical : FrameworkElementLogical
    {
        public List<RowDefinitionLogical> Rows = new List<RowDefinitionLogical>();
        public List<ColumnDefinitionLogical> Columns = new List<ColumnDefinitionLogical>();

        public void AddRows(int count, double height, GridUnitType unitType = GridUnitType.Auto)
        {
            for (int i = 0; i < count; i++)
                Rows.Add(new RowDefinitionLogical { Height = height, GridUnitType = unitType });
        }

        public void AddColumns(int count, double width, GridUnitType unitType = GridUnitType.Auto)
        {
            for (int i = 0; i < count; i++)
                Columns.Add(new ColumnDefinitionLogical { Width = width, GridUnitType = unitType });
        }

        public override FrameworkElement GetRootView()
        {
            var grid = new Grid();
            Rows.ForEach(r => grid.RowDefinitions.Add(r.ToRowDefinition()));
            Columns.ForEach(c => grid.ColumnDefinitions.Add(c.ToColumnDefinition()));
            return SetProperties(grid);
        }
    }
}
