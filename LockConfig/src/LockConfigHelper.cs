/*
 * Builds a pack folder from the existing filters, expression stats, HUD profiles and popup
 * profiles. Each object type is scanned recursively from its source directory. Every object that
 * loads, is not base, is not already locked and has an Id not yet seen in that pass is stamped
 * with the pack id and name, adjusted per the options, and written under a folder named after the
 * pack. Filters and expression stats are always encrypted with the shared pack key and IV. HUD and
 * popup profiles are encrypted only when RemoveIfNotPurchased is set. The per-type counts come
 * back in a LockConfigResult.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using Common;
using ZenreVex.Common;
using ZenreVex.Model;

namespace LockConfig
{
    [Obfuscation(Exclude = false, Feature = "renaming, string encryption, msil encryption")]
    public class LockConfigHelper
    {
        /// <summary>
        /// Runs the four passes in a fixed order after loading proto metadata. Any exception from
        /// loading or writing escapes to the caller, and files already written by earlier passes
        /// stay on disk.
        /// </summary>
        public static LockConfigResult LockConfig(LockConfigOptions options)
        {
            // The output root sits in the working directory. For example, working dir C:\work,
            // PackName "Starter" and PackId "a1_p1" give C:\work\Starter[a1_p1].
            var tempDir = Environment.CurrentDirectory + "\\" + options.PackName + "[" + options.PackId + "]";

            // Called before any output directory is created under tempDir, so a run that reuses
            // the same pack name and id starts from this call rather than adding to an earlier
            // run's files.
            DirectoryHelper.DeleteIfExists(tempDir);
            
            // Each per-type output dir mirrors that type's relative location. Only the filter dir
            // is created here; the others are created per file by CreateIfNotExists just before
            // each write.
            var filterOutDir = tempDir + PathsProvider.GetRelativeDir<Filter>();
            var exprStatsOutDir = tempDir + PathsProvider.GetRelativeDir<ExpressionStat>();
            var hudOutDir = tempDir + PathsProvider.GetRelativeDir<HudProfile>();
            var popupOutDir = tempDir + PathsProvider.GetRelativeDir<PopupProfile>();
            
            DirectoryHelper.CreateIfNotExists(filterOutDir);

            // Load meta info before loading objects
            ModelModule.LoadProtoMetadata();
            
            var filtersLocked = 0;
            // Holds the Ids already written in this pass. A later file carrying the same Id is
            // skipped, so the first file in Directory.GetFiles order wins.
            var filterIds = new HashSet<int>();

            foreach (var file in Directory.GetFiles(PathsProvider.GetAbsoluteDir<Filter>(),
                "*" + PathsProvider.GetExtension<Filter>(), 
                SearchOption.AllDirectories))
            {
                var filter = new SaveLoadObjectProto().LoadObject<Filter>(file);
                // A file that yields null from LoadObject is skipped rather than ending the run,
                // as are base objects and objects already locked.
                if (filter == null || filter.IsBase || filter.IsLocked || filterIds.Contains(filter.Id)) continue;

                filter.PackId = options.PackId;
                filter.PackName = options.PackName;
                
                // A null limit means no restriction. The view model passes null when the limit
                // toggle is off or the value is not above zero.
                if (options.MaxBb != null)
                {
                    // The limit is stored in the filter's own hand options, so it is written
                    // inside the encrypted filter bytes.
                    filter.HandOptions.Add(HandOptionParameters.BBHiddenRight, options.MaxBb.Value);
                }

                if (options.MaxBuyIn != null)
                {
                    filter.HandOptions.Add(HandOptionParameters.BuyInHiddenRight, options.MaxBuyIn.Value);
                }

                if (options.HideAutoDescriptions)
                {
                    filter.IsAutoDescriptionHidden = true;
                }

                if (options.HideFiltersInEditor)
                {
                    filter.IsHiddenInEditor = true;
                }

                // The parent directory is created per file because the search is recursive, so
                // source subfolders must be reproduced under filterOutDir.
                var encFilePath = GetEncryptedFileName<Filter>(file, filterOutDir);
                DirectoryHelper.CreateIfNotExists(Path.GetDirectoryName(encFilePath));
                // The serialized bytes are encrypted with PacksProvider's key and IV, so whatever
                // reads the pack needs that same pair.
                File.WriteAllBytes(encFilePath, SymmetricCryptHelper.Encrypt(filter.SerializeToBytes(), PacksProvider.Key, PacksProvider.IV));
                filterIds.Add(filter.Id);

                // Moves together with filterIds, so the count equals the number of filter files
                // written.
                filtersLocked++;
            }

            // Expression Stats
            var exprStatIds = new HashSet<int>();
            
            // Follows the filter flow, except that no hand options are added and the hide flag is
            // HideExpressionStatsInEditor, which mirrors HideFiltersInEditor.
            foreach (var file in Directory.GetFiles(PathsProvider.GetAbsoluteDir<ExpressionStat>(),
                "*" + PathsProvider.GetExtension<ExpressionStat>(),
                SearchOption.AllDirectories))
            {
                var exprStat = new SaveLoadObjectProto().LoadObject<ExpressionStat>(file);
                if (exprStat == null || exprStat.IsBase || exprStat.IsLocked || exprStatIds.Contains(exprStat.Id)) continue;

                exprStat.PackId = options.PackId;
                exprStat.PackName = options.PackName;
                
                if (options.HideExpressionStatsInEditor)
                {
                    exprStat.IsHiddenInEditor = true;
                }
                
                var encFilePath = GetEncryptedFileName<ExpressionStat>(file, exprStatsOutDir);
                DirectoryHelper.CreateIfNotExists(Path.GetDirectoryName(encFilePath));
                File.WriteAllBytes(encFilePath, SymmetricCryptHelper.Encrypt(exprStat.SerializeToBytes(), PacksProvider.Key, PacksProvider.IV));
                exprStatIds.Add(exprStat.Id);
            }

            var hudProfileIds = new HashSet<int>();
            var hudProfilesLocked = 0;
            
            foreach (var file in Directory.GetFiles(PathsProvider.GetAbsoluteDir<HudProfile>(),
                "*" + PathsProvider.GetExtension<HudProfile>(),
                SearchOption.AllDirectories))
            {
                var hudProfile = new SaveLoadObjectProto().LoadObject<HudProfile>(file);
                if (hudProfile == null || hudProfile.IsBase || hudProfile.IsLocked || hudProfileIds.Contains(hudProfile.Id)) continue;

                hudProfile.PackId = options.PackId;
                hudProfile.PackName = options.PackName;

                // Hiding the whole profile takes precedence: with HideHudsPopupsInEditor set, the
                // per-item display-option flags are left untouched even when
                // HideDisplayOptionsInHudEditor is also set.
                if (options.HideHudsPopupsInEditor)
                {
                    hudProfile.IsHiddenInEditor = true;    
                }
                else if (options.HideDisplayOptionsInHudEditor)
                {
                    hudProfile.Popup.GetAllCells().ForEach(x => x.IsDisplayOptionsHidden = true);
                    hudProfile.Popup.GetAllStatPageItems().ForEach(x => x.IsDisplayOptionsHidden = true);
                }
                
                // The path mapping is done inline because the extension swap happens only in the
                // encrypted branch below.
                var encFilePath = file.Replace(PathsProvider.GetAbsoluteDir<HudProfile>(), hudOutDir);
                DirectoryHelper.CreateIfNotExists(Path.GetDirectoryName(encFilePath));

                // Only this branch marks the profile for removal when not purchased and writes
                // encrypted bytes under the locked extension. The other branch keeps the original
                // extension and writes through SaveObject in the saver's own format.
                if (options.RemoveIfNotPurchased)
                {
                    hudProfile.ShouldBeRemovedIfNotPurchased = true;
                    encFilePath = encFilePath.Replace(PathsProvider.GetExtension<HudProfile>(), 
                        PathsProvider.GetExtensionLocked<HudProfile>());
                    File.WriteAllBytes(encFilePath, SymmetricCryptHelper.Encrypt(hudProfile.SerializeToBytes(), PacksProvider.Key, PacksProvider.IV));
                }
                else
                {
                    new SaveLoadObjectProto().SaveObject(encFilePath, hudProfile);
                }

                hudProfileIds.Add(hudProfile.Id);
                hudProfilesLocked++;
            }

            var popupProfileIds = new HashSet<int>();
            var popupProfilesLocked = 0;
            
            foreach (var file in Directory.GetFiles(PathsProvider.GetAbsoluteDir<PopupProfile>(), 
                "*" + PathsProvider.GetExtension<PopupProfile>(),
                SearchOption.AllDirectories))
            {
                var popupProfile = new SaveLoadObjectProto().LoadObject<PopupProfile>(file);
                if (popupProfile == null || popupProfile.IsBase || popupProfile.IsLocked || popupProfileIds.Contains(popupProfile.Id)) continue;

                popupProfile.PackId = options.PackId;
                popupProfile.PackName = options.PackName;

                if (options.HideHudsPopupsInEditor)
                {
                    popupProfile.IsHiddenInEditor = true;    
                }
                else if (options.HideDisplayOptionsInHudEditor)
                {
                    popupProfile.Popup.GetAllCells().ForEach(x => x.IsDisplayOptionsHidden = true);
                    popupProfile.Popup.GetAllStatPageItems().ForEach(x => x.IsDisplayOptionsHidden = true);
                }

                // Same mapping and branching as for HUD profiles, with the popup source dir and
                // popupOutDir.
                var encFilePath = file.Replace(PathsProvider.GetAbsoluteDir<PopupProfile>(), popupOutDir);
                DirectoryHelper.CreateIfNotExists(Path.GetDirectoryName(encFilePath));

                if (options.RemoveIfNotPurchased)
                {
                    popupProfile.ShouldBeRemovedIfNotPurchased = true;
                    encFilePath = encFilePath.Replace(
                        PathsProvider.GetExtension<PopupProfile>(), 
                        PathsProvider.GetExtensionLocked<PopupProfile>());
                    File.WriteAllBytes(encFilePath, SymmetricCryptHelper.Encrypt(popupProfile.SerializeToBytes(), PacksProvider.Key, PacksProvider.IV));
                }
                else
                {
                    new SaveLoadObjectProto().SaveObject(encFilePath, popupProfile);
                }

                popupProfileIds.Add(popupProfile.Id);

                popupProfilesLocked++;
            }

            // ExpressionStatsLocked is the id set's size, which equals the number of stats
            // written, since an Id is added only after each write.
            return new LockConfigResult
            {
                FiltersLocked = filtersLocked,
                HudProfilesLocked = hudProfilesLocked,
                PopupProfilesLocked = popupProfilesLocked,
                ExpressionStatsLocked = exprStatIds.Count,
            };
        }

        /// <summary>
        /// Maps a source path into outputDir with the locked extension. For example, &lt;source
        /// dir&gt;\sub\a&lt;ext&gt; becomes &lt;outputDir&gt;\sub\a&lt;locked ext&gt;.
        /// string.Replace is ordinal and case-sensitive and replaces every occurrence, so the
        /// source path's casing must match what PathsProvider returns.
        /// </summary>
        public static string GetEncryptedFileName<T>(string initialFileName, string outputDir) where T : MultiEntity
        {
            return initialFileName
                .Replace(PathsProvider.GetAbsoluteDir<T>(), outputDir)
                .Replace(PathsProvider.GetExtension<T>(), PathsProvider.GetExtensionLocked<T>());
        }
    }
}
