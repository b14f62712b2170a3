using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using Common;
using Gurock.SmartInspect;
using ZenreVex.Common;
using MaterialBrataRo;

namespace ZenreVex.DataView
{
    /// <summary>
    /// Builds and updates WPF visual trees from FrameworkElementLogical descriptions, linking each
    /// view to its logical element through an attached property.
    /// </summary>
    public static class ManualTreeHelper
    {
        /// <summary>
        /// Отрисовка VisualTree происходит обходом данных LogicalElement.
        /// </summary>
        public static readonly DependencyProperty LogicalViewProperty =
            DependencyProperty.RegisterAttached("LogicalView", typeof(FrameworkElementLogical),
                typeof(ManualTreeHelper), new PropertyMetadata());

        /// <summary>
        /// Returns null for a view built without a logical element.
        /// </summary>
        public static FrameworkElementLogical GetLogicalView(this DependencyObject obj) =>
            (FrameworkElementLogical)obj.GetValue(LogicalViewProperty);

        public static void SetLogicalView(this DependencyObject obj, FrameworkElementLogical value) =>
            obj.SetValue(LogicalViewProperty, value);

        /// <summary>
        /// Building visual components of logical tree.
        /// </summary>
        /// <param name="parentView">This method sets <see cref="LogicalViewProperty"/> attached property LogicalView to 
        /// root view instance of <see cref="FrameworkElementLogical"/>/</param>
        public static FrameworkElement BuildVisualTree(FrameworkElement parentView,
            FrameworkElementLogical logicalElement, Func<bool> cancellactionCondition = null)
        {
            // Building twice would add duplicate views, so an initialized element returns null and
            // callers must not rely on the result.
            if (logicalElement.IsInitialized)
            {
                return null;
            }

            //Получаем корневой элемент визуал представления (абстрактная фабрика)
            var rootView = logicalElement.SetProperties(logicalElement.GetRootView());
            // RootView is stored before the children are built, because AddChild and
            // UpdateVisualTree go through the parent's RootView.
            logicalElement.RootView = rootView;
            rootView.SetLogicalView(logicalElement);

            //добавить в визуал дерево.
            if (logicalElement.Parent != null && parentView != null)
            {
                logicalElement.Parent.AddChild(parentView, rootView);
            }

            // An element with no logical parent is attached only when the given parent view is a
            // Grid; otherwise it stays detached.
            if (logicalElement.Parent == null)
            {
                (parentView as Grid)?.Children.Add(rootView);
            }

            //при инициализации создаем вложенные в RootView элементы.
            logicalElement.PopulateRootView(rootView);

            //сделано для многопоточности отрисовки поппапа
            if (logicalElement is PopupViewLogical)
            {
                // The first child of a popup is built at once so the visible tab appears; the
                // others are queued at Background priority.
                for (int i = 0; i < logicalElement.Children.Count; i++)
                {
                    var child = logicalElement.Children[i];
                    if (i == 0)
                    {
                        BuildVisualTree(rootView, child, cancellactionCondition);
                    }
                    else
                    {
                        DispatcherHelper.Invoke(() =>
                        {
                            // The condition is checked when the queued work runs, not when it is
                            // queued, so a popup closed in the meantime can skip the pending
                            // builds.
                            if (cancellactionCondition == null || !cancellactionCondition())
                                BuildVisualTree(rootView, child, cancellactionCondition);
                        }, DispatcherPriority.Background);
                    }
                }
            }
            else
            {
                // A collection change during the loop throws InvalidOperationException; it is
                // logged and the element is still marked initialized, leaving any remaining
                // children unbuilt.
                try
                {
                    foreach (var child in logicalElement.Children)
                    {
                        BuildVisualTree(rootView, child, cancellactionCondition);
                    }
                }
                catch (InvalidOperationException exception)
                {
                    LogSessions.Main.LogException("In BuildVisualTree on logicalElement.Children enumeration", exception);
                }
            }

            logicalElement.IsInitialized = true;
            return rootView;
        }

        /// <summary>
        /// Creates only the element's own root view and attaches it, without building children or
        /// setting IsInitialized.
        /// </summary>
        public static FrameworkElement AddRootViewToParent(FrameworkElementLogical logicalElement, FrameworkElement parentView,
            FrameworkElementLogical parentViewLogical)
        {
            var rootView = logicalElement.GetRootView();
            rootView.SetLogicalView(logicalElement);
            logicalElement.RootView = rootView;
            parentViewLogical.AddChild(parentView, rootView);
            return rootView;
        }

        public static void BuildNotInitializedChildren(this FrameworkElement parentView, FrameworkElementLogical parentViewLogical,
            Func<bool> cancellactionCondition = null)
        {
            // Only children not yet built are built, so repeated calls from tab selection and
            // background work do not duplicate views.
            foreach (var childLogical in parentViewLogical.Children.Where(t => !t.IsInitialized))
            {
                BuildVisualTree(parentView, childLogical, cancellactionCondition);
                childLogical.IsInitialized = true;
            }
        }

        /// <summary>
        /// Updates the logical three, inserts new items in visual tree.
        /// </summary>
        public static bool UpdateVisualTree(FrameworkElementLogical logicalElement, Func<bool> cancellactionCondition = null)
        {
            //флаг был ли произведен апдейт
            var rebuilded = false;

            try
            {
                //для полностью инициализированных и влоенных в деревоЛогического элемента
                if (logicalElement.IsInitialized)
                {
                    //апдейтим только если логический элемент был отмечен для апдейта.
                    if (logicalElement.RequiresUpdate)
                    {
                        // Any element that requires an update counts as rebuilt, even when its
                        // root view stays the same.
                        rebuilded = true;
                        //получаем обновленную rootView, чтобы изменить текущие вложенные элементы если необходимо
                        var updatedRootView = logicalElement.UpdateRootView(logicalElement.RootView);

                        //обновленная рутВью не равна текущей, заменяем на новую.
                        if (!Equals(updatedRootView, logicalElement.RootView))
                        {
                            //удаляем текущую рутВью у родительского элемента
                            logicalElement.Parent.RemoveChild(logicalElement.Parent.RootView, logicalElement.RootView);

                            //если новая рутВью не нулл, то заменили рутВью
                            if (updatedRootView != null)
                            {
                                //добавляем новую рутВью к родительскому элементу
                                logicalElement.Parent.AddChild(logicalElement.Parent.RootView, updatedRootView);
                                // A replaced root view must not have logical children, because
                                // rebuilding them is not supported and throws.
                                logicalElement.RootView = updatedRootView;
                                updatedRootView.SetLogicalView(logicalElement);

                                if (logicalElement.Children.Count > 0)
                                {
                                    throw new NotImplementedException("Не реализовано построение дочерних обьектов, если rootView был заменен при апдейте логического элеемнта");
                                }
                            }
                            // если нового елемента нет, то никаких артефактов не должно остаться
                        }

                        //Находим в визуальном элементе все элементы, для которых нет
                        //логического представления и удаляем из визуального дерева.
                        logicalElement.GetChildrenViews(logicalElement.RootView).ToList().Where(f =>
                            f.GetLogicalView() != null && !logicalElement.Children.Contains(f.GetLogicalView()))
                            .ForEach(f => logicalElement.RemoveChild(logicalElement.RootView, f));

                        //Если были не добавлены элементы,   то инициализируем их
                        logicalElement.RootView.BuildNotInitializedChildren(logicalElement, cancellactionCondition);

                    }


                    //объедняем с результатом рекурсивного запуска, чтобы не потерялось значененеи rebuilded
                    foreach (FrameworkElementLogical child in logicalElement.Children)
                    {
                        // The bitwise OR makes every child's update run, unlike ||, and keeps a
                        // true result from an earlier step. The cancellation condition is not
                        // passed down to children.
                        rebuilded = UpdateVisualTree(child) | rebuilded;
                    }
                }


                return rebuilded;
            }
            catch (NullReferenceException exception)
            {
                // A null reference anywhere in the update is logged once per site, and the flag
                // reached so far is returned.
                LogSessions.Hud.LogExceptionUnique("in ManualTreeHelper.UpdateVisualTree", exception);
                return rebuilded;
            }
        }
    }
}
