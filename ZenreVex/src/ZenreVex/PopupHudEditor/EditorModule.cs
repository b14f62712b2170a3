using System.Windows;
using Common;
using ZenreVex.Common;
using ZenreVex.Config;
using ZenreVex.FilterEditor;
using ZenreVex.Model;

namespace ZenreVex.PopupHudEditor
{
    /// <summary>
    /// Registers the editors at start-up: the filter, badge and expression stat editors that the
    /// navigation menu and the cells open.
    /// </summary>
    public class EditorModule
    {
        public void Initialize()
        {
            Workflow.RegisterInstance<IMultiEntityEditorService<Filter>>(
                new MultiEntityEditorService<Filter, FilterViewModel>(filter => new FilterViewModel(filter)));
            // The editors' windows show the entity being edited through these templates.
            Application.Current?.Resources.Add(new DataTemplateKey(typeof(FilterViewModel)),
                new DataTemplate(typeof(FilterViewModel)) { VisualTree = new FrameworkElementFactory(typeof(FilterView)) });
            Workflow.RegisterInstance<IMultiEntityEditorService<Badge>>(
                new MultiEntityEditorService<Badge, BadgeViewModel>(badge => new BadgeViewModel(badge)));
            Application.Current?.Resources.Add(new DataTemplateKey(typeof(BadgeViewModel)),
                new DataTemplate(typeof(BadgeViewModel)) { VisualTree = new FrameworkElementFactory(typeof(BadgeView)) });
            Workflow.RegisterInstance<IMultiEntityEditorService<ExpressionStat>>(
                new MultiEntityEditorService<ExpressionStat, ExpressionStatViewModel>(stat => new ExpressionStatViewModel(stat)));
            Application.Current?.Resources.Add(new DataTemplateKey(typeof(ExpressionStatViewModel)),
                new DataTemplate(typeof(ExpressionStatViewModel)) { VisualTree = new FrameworkElementFactory(typeof(ExpressionStatView)) });
        }
    }
}
