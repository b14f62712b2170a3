/*
 * Brings the application up in a fixed sequence: Initialize2 starts logging and memory tracking,
 * initializes each feature module one after another, registers shared services in Workflow, and
 * then schedules a delayed signature check that only reports to telemetry. A service registered
 * earlier in the sequence is already in Workflow when the later module initializers run.
 * ApplyFontDefaults is separate and static; it changes WPF default metadata for tooltips and text
 * fonts across the whole process.
 */
using Common;
using ZenreVex;
using ZenreVex.Common;
using Microsoft.Practices.Prism.Events;
using ZenreVex.Replayer;
using ZenreVex.RangeResearch;
using System.Windows;
using HudBase;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Media;
using System;
using ZenreVex.Import;
using ZenreVex.Database;
using ZenreVex.DataView;
using ZenreVex.PopupHudEditor;
using ZenreVex.Hud;
using ZenreVex.Database.Services;
using ZenreVex.Model;
using System.Threading.Tasks;

namespace App.Choices
{
    internal class StartupModule
    {
        /// <summary>
        /// The aggregator goes only to the Common.CommonModule initializer, and the default null is
        /// passed on as it is.
        /// </summary>
        public void Initialize2(IEventAggregator eventAggregator = null)
        {
            LogSessions.Main.EnterMethod("ZenreVexModule.Initialize");
            System.Diagnostics.Trace.Close();

            LogSessions.Main.LogMessage("Creating memory provider...");
            var memoryProvider = new MemoryProvider(LogSessions.Main);
            Telemetry.Main.TrackMetric(TeleMetrics.AvailableMemoryMb, memoryProvider.GetAvailableMemoryMb());
            LogSessions.Main.LogMessage("Memory counter created");
            
            // Both monitors are started before any module initializes, so they are already running
            // while the modules below start up.
            Workflow.RegisterInstance(new MemoryLogger().Start());
            Workflow.RegisterInstance(new MemoryMonitor(new ImportMemoryLimitPolicy(8000), 20000, LogSessions.Main)
                .Start());
            
            new Common.CommonModule().Initialize(eventAggregator);
            new ZenreVex.Common.CommonModule().Initialize();
            new ModelModule().Initialize();
            new DatabaseModule().Initialize();
            new ZenreVex.PopupHudEditor.EditorModule().Initialize();
            new ReplayerModule().Initialize();
            new ImportModule().Initialize();
            new DataViewModule().Initialize();
            new DiagnosticsLogger().LogEnvironment();
            // Registered before HudModule initializes, so the controller can already be resolved
            // from Workflow during that call.
            Workflow.RegisterInstance(new HudBaseController());
            new HudModule().Initialize();
            PackRegistry.A();
            new RangeResearchModule().Init();

            // The null-conditional keeps a null PackNames from throwing; in that case the logged
            // value is null.
            LogSessions.Main.LogString("PacksProvider.UsedPacksIds", PackRegistry.PackNames?.AggregateToStr(", "));

            Workflow.RegisterInstance<IMarkedHandsProvider>(new MarkedHandsProvider().Load());

            LogSessions.Main.LeaveMethod("ZenreVexModule.Initialize");

            // Runs after LeaveMethod and does not wait: it only schedules work, so startup returns
            // without the delay.
            AddSignatureCheckTelemetry();
        }

        private void AddSignatureCheckTelemetry()
        {
            // 180000 ms is three minutes. The second continuation receives the first one's task,
            // whose Result is the bool returned by q.A(), and only a false result sets the
            // telemetry property.
            Task.Delay(180000)
                .ContinueWith(task => App.Hud.Display.q.A())
                .ContinueWith(task =>
                {
                    if (!task.Result)
                    {
                        Telemetry.SetContextProperty("Unverified signature", true);
                    }
                });
        }

        public static void ApplyFontDefaults()
        {
            // Overriding on DependencyObject makes int.MaxValue milliseconds the default tooltip
            // duration for every element, so tooltips stay open until the pointer leaves. WPF
            // rejects a second override of the same property for the same type, so this method
            // must run only once per process.
            ToolTipService.ShowDurationProperty.OverrideMetadata(
                typeof(DependencyObject), 
                new FrameworkPropertyMetadata(int.MaxValue));            

            // The family is loaded from the Resources/Roboto folder of the materialbrataRo
            // assembly. It is set as the default for both TextElement and TextBlock because each
            // owner's metadata is overridden separately.
            var builder = new FontFamily(new Uri("pack://application:,,,/materialbrataRo;component/"), "./Resources/Roboto/#Roboto");
            TextElement.FontFamilyProperty.OverrideMetadata(typeof(TextElement), new FrameworkPropertyMetadata(builder));
            TextBlock.FontFamilyProperty.OverrideMetadata(typeof(TextBlock), new FrameworkPropertyMetadata(builder));
        }

    }

}
