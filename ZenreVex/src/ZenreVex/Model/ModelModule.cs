/*
 * Loads the model layer at startup. Initialize first registers protobuf metadata for Point and
 * Rect, then loads every entity store and registers it, with its factories and providers, in the
 * Workflow container, then registers a prepared preflop chart detection manager. Flat stores go
 * through LoadMultiEntities, which reads files into an EntityRepository. Folder-based stores go
 * through LoadMultiEntitiesTree, which builds a root folder wired to the tree sync managers and
 * derives a repository from it. Both write a count to the main log session, and their short
 * overloads take directory, extension and log name from PathsProvider and the type name.
 */
using App.Choices;
using ProtoBuf.Meta;
using System;
using Common;
using Common.ObjectCopier;
using Gurock.SmartInspect;
using ZenreVex.Hud;
using ZenreVex.Poker;
using System.Linq;
using System.Windows;
using System.Windows.Threading;
using ZenreVex.Model;
using ZenreVex.Common;
using ZenreVex.Common.UndoRedo.Zenmenia;
using Common.TreeView.DAL.TreeSync;
using Placeholders;


namespace ZenreVex.Model
{
    public partial class ModelModule
    {
        /// <summary>
        /// Set by LoadProtoMetadata so the Point and Rect registration runs only once; it is
        /// static, so one flag covers every ModelModule instance.
        /// </summary>
        public static bool IsProtoMetadataLoaded = false;

        public void Initialize()
        {
            // Runs before the repositories so that any Point or Rect inside entities is known to
            // the runtime model when the protobuf-based loaders and copiers below handle them.
            LoadProtoMetadata();
            LoadRepositories();
            Workflow.RegisterInstance<PreflopChartsDetectionManager>(new PreflopChartsDetectionManager().Prepare());
        }
        
        public void LoadRepositories()
        {
            // Each tree load resolves TreesFilesSyncManager<T> and TreesSyncManager<T> from
            // Workflow, so both must already be registered for every type loaded this way.
            LoadMultiEntitiesTree<Filter>();

            LoadMultiEntitiesTree<Badge>();
            LoadMultiEntitiesTree<ExpressionStat>();
            LoadMultiEntitiesTree<ZenreVex.RangeResearch.RangeReport>();

            // The same factory object is registered under both Factory<Filter> and
            // FactoryWithDialogs<Filter>, so callers asking for either get one shared instance;
            // the profile factories below follow the same pattern.
            var filterFactory = new FactoryWithDialogs<Filter>(new ObjectCopierProto(),
                GlobalConfig.AllowCreateBaseEntities);

            Workflow.RegisterInstance<Factory<Filter>>(filterFactory);
            Workflow.RegisterInstance<FactoryWithDialogs<Filter>>(filterFactory);

            // Profiles are read flat: the final false leaves subdirectories unread.
            LoadMultiEntities<PopupProfile>(PathsProvider.GetRelativeDir<PopupProfile>(),
                PathsProvider.PopupProfileExtension, "PopupProfiles", false);
            LoadMultiEntities<HudProfile>(PathsProvider.GetRelativeDir<HudProfile>(),
                PathsProvider.HudProfileExtenion, "HudProfiles", false);

            var popupProfileFactory = new PopupProfileFactory(new ObjectCopierProto(),
                GlobalConfig.AllowCreateBaseEntities);
            Workflow.RegisterInstance<Factory<PopupProfile>>(popupProfileFactory);
            Workflow.RegisterInstance<FactoryWithDialogs<PopupProfile>>(popupProfileFactory);

            var hudProfileFactory = new HudProfileFactory(new ObjectCopierProto(),
                GlobalConfig.AllowCreateBaseEntities);
            Workflow.RegisterInstance<Factory<HudProfile>>(hudProfileFactory);
            Workflow.RegisterInstance<FactoryWithDialogs<HudProfile>>(hudProfileFactory);

            LoadMultiEntities<FilterGroup>(PathsProvider.GetRelativeDir<FilterGroup>(),
                PathsProvider.FilterGroupsExtension, "FilterGroups", false);

            LoadMultiEntities<PlayerAlias>(PathsProvider.GetRelativeDir<PlayerAlias>(),
                PathsProvider.GetExtension<PlayerAlias>(), "PlayerAliases", false);

            // The templated styles are folder trees, each with its own directory and extension
            // from PathsProvider; the string is only the name written in the log line.
            LoadMultiEntitiesTree<Template<FontOptions>>(PathsProvider.GetRelativeDir<Template<FontOptions>>(),
                PathsProvider.GetExtension<Template<FontOptions>>(), "TemplatedFonts");
            LoadMultiEntitiesTree<Template<CellBackground>>(PathsProvider.GetRelativeDir<Template<CellBackground>>(),
                PathsProvider.GetExtension<Template<CellBackground>>(), "TemplatedBackgrounds");
            LoadMultiEntitiesTree<Template<BorderOptions>>(PathsProvider.GetRelativeDir<Template<BorderOptions>>(),
                PathsProvider.GetExtension<Template<BorderOptions>>(), "TemplatedFonts");

            // Load is followed by an as-cast so the instance is registered under its concrete
            // repository type rather than the type Load returns.
            Workflow.RegisterInstance(new FilterIdRepository().Load() as FilterIdRepository);
            Workflow.RegisterInstance(new FilterGroupsIdRepository().Load() as FilterGroupsIdRepository);

            var quickNotes = new QuickNotesRepository();
            quickNotes.LoadAll();
            Workflow.RegisterInstance(quickNotes);
            // Reports the total note count summed over every entry, e.g. two entries holding 3 and
            // 4 quick notes give 7.
            Telemetry.Main.TrackMetric("Quick notes count", quickNotes.Values.Sum(it => it.Value.QuickNotes.Count));

            Workflow.RegisterInstance<PopupProfileProxyProvider>(new PopupProfileProxyProvider());
            Workflow.RegisterInstance<HudProfileProxyProvider>(new HudProfileProxyProvider());
            Workflow.RegisterInstance<FilterCheckProxyProvider>(new FilterCheckProxyProvider());
            Workflow.RegisterInstance<FilterGroupProxyProvider>(new FilterGroupProxyProvider());
            // One gametype provider instance is registered on its own and also passed to the table
            // provider, so both resolve profiles through the same object.
            var profilesForGametypeProvider = new ProfilesForGametypeProvider();
            Workflow.RegisterInstance<IProfileForGametypeProvider>(profilesForGametypeProvider);
            Workflow.RegisterInstance<ZenreVex.Hud.Providers.IHudProfileForTableProvider>(
                new ZenreVex.Hud.Providers.HudProfileForTableProvider(profilesForGametypeProvider));
            // Runs last, once the profile repositories, factories and providers are registered.
            DefaultProfiles.CreateIfNone();
        }

        public static void LoadProtoMetadata()
        {
            if (!IsProtoMetadataLoaded)
            {
                // With applyDefaultBehaviour false protobuf-net infers no members, so only the
                // listed members are serialized, numbered in the order listed; reordering them
                // changes the stored layout.
                RuntimeTypeModel.Default.Add(typeof(Point), false).Add("X", "Y");
                RuntimeTypeModel.Default.Add(typeof(Rect), false).Add("X", "Y", "Width", "Height");
                IsProtoMetadataLoaded = true;
            }
        }

        public static void LoadMultiEntities<T>(bool includeSubDirectories = false) where T : MultiEntity, new() =>
            LoadMultiEntities<T>(PathsProvider.GetRelativeDir<T>(), PathsProvider.GetExtension<T>(), typeof(T).Name, includeSubDirectories);

        /// <summary>
        /// Reads every entity file of the directory (locked or plain) into a new repository, which
        /// becomes the one Workflow hands out for T. The directory is relative to the program's
        /// folder, as the trees' folders are.
        /// </summary>
        public static EntityRepository<T> LoadMultiEntities<T>(string directory, string extension, string name, bool includeSubDirectories)
            where T : MultiEntity, new()
        {
            // The repository path is Root joined to the relative directory by plain string
            // concatenation; LoadAll reads with the protobuf loader and logs to the main session.
            var repository = new EntityRepository<T>(new SaveLoadObjectProto(), global::ZenreVex.Config.Directories.Root + directory, extension, PathsProvider.BinDirectory)
                .LoadAll(includeSubDirectories, LogSessions.Main);
            Workflow.RegisterInstance(repository);
            LogSessions.Main.LogMessage("{0} loaded: {1}", name, repository.Entities.Count);
            return repository;
        }

        public static MultiEntityRootFolder<T> LoadMultiEntitiesTree<T>() where T : MultiEntity, new() =>
            LoadMultiEntitiesTree<T>(PathsProvider.GetRelativeDir<T>(), PathsProvider.GetExtension<T>(), typeof(T).Name);

        /// <summary>
        /// Loads the folder tree of the entities (the main tree Workflow hands out, kept in step
        /// with its clones and with the files) and a repository holding every entity in it.
        /// </summary>
        public static MultiEntityRootFolder<T> LoadMultiEntitiesTree<T>(string directory, string extension, string name)
            where T : MultiEntity, new()
        {
            // Every change on the tree is forwarded through one observer proxy to both sync
            // managers, and each tree gets its own UndoRedoManager.
            var tree = new MultiEntityRootFolder<T>(directory, new UndoRedoManager(),
                new TreeItemObserverProxy(new ITreeObserver[] { Workflow.Get<TreesFilesSyncManager<T>>(), Workflow.Get<TreesSyncManager<T>>() }));
            TreeHelper.LoadTree(tree, LogSessions.Main);
            Workflow.RegisterInstance(tree);
            // Joins the tree sync manager only after its contents are loaded and the tree is
            // registered.
            Workflow.Get<TreesSyncManager<T>>().Add(tree);

            // The repository is derived from the loaded tree rather than from a separate directory
            // read.
            var repository = RepositoryLoadHelper.LoadRepositoryFromRootFolder(tree);
            Workflow.RegisterInstance(repository);
            LogSessions.Main.LogMessage("{0} loaded: {1} ({2})", name, repository.Entities.Count, extension);
            return tree;
        }
    }
}
