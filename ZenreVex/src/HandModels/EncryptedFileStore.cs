/*
 * Persists MultiEntity objects as protobuf bytes encrypted with a symmetric cipher, one file per
 * entity named from its name and id, and reads them back. Every load shares one static key/IV
 * pair; when decryption or deserialization fails, that pair is switched and the read retried, and
 * the switched pair stays in place for later loads.
 */
using System.Collections.Generic;
using Common;
using ZenreVex.Model;
using System.IO;
using System.Linq;
using System;
using ZenreVex.Common;
using App.Choices;
namespace HandModels
{
    public class EncryptedFileStore
    {
        private static byte[] currentKey = PackRegistry.PrimaryTable;
        private static byte[] currentIv = PackRegistry.SecondaryTable;
        public static string SaveToFile<T>(T val, string savePath) where T : MultiEntity
        {
            DirectoryHelper.CreateIfNotExists(savePath);
            string requiredFileName = savePath + '\\' + SavingByNameIdService.GetFileName(val.Name, val.Id, PathsProvider.GetExtensionLocked<T>());
            // Looks up any existing file for the same id; after a rename it carries a different
            // name and is deleted, so one id keeps one file.
            var filedName = Common.FileHelper.FindFileName(SavingByNameIdService.getIdStr(val.Id), PathsProvider.GetExtensionLocked<T>(), savePath);
            if (!(filedName is null) && requiredFileName != filedName)
            {
                File.Delete(filedName);
            }
            // Saving always encrypts with the primary and secondary tables, whatever pair
            // LoadFromFile has switched to.
            File.WriteAllBytes(requiredFileName, SymmetricCryptHelper.Encrypt(ProtoHelper.SerializeToBytes(val), PackRegistry.PrimaryTable, PackRegistry.SecondaryTable));

            return requiredFileName;
        }

        public static T LoadFromFile<T>(string filename)
        {
            try
            {
                return ProtoHelper.Deserialize<T>(SymmetricCryptHelper.Decrypt(File.ReadAllBytes(filename), currentKey, currentIv));
            }
            catch (FileNotFoundException)
            {
                throw;
            }
            catch (Exception)
            {
                // Any failure other than a missing file swaps the key between primary and tertiary
                // and the IV between secondary and quaternary, then retries once; if the retry
                // also fails, that exception reaches the caller.
                currentKey = currentKey == PackRegistry.PrimaryTable ? PackRegistry.TertiaryTable : PackRegistry.PrimaryTable;
                currentIv = currentIv == PackRegistry.SecondaryTable ? PackRegistry.QuaternaryTable : PackRegistry.SecondaryTable;
                return ProtoHelper.Deserialize<T>(SymmetricCryptHelper.Decrypt(File.ReadAllBytes(filename), currentKey, currentIv));
            }
        }

        public static T LoadAny<T>(string filename)
        {
            // Files without the locked extension are read by the proto loader instead of being
            // decrypted.
            if (filename.EndsWith(PathsProvider.GetExtensionLocked<T>()))
            {
                return LoadFromFile<T>(filename);
            }
            return new SaveLoadObjectProto().LoadObject<T>(filename);
        }

        public static IEnumerable<string> EnumerateFiles<T>(string directory, SearchOption searchOption)
        {
            return Directory.GetFiles(directory, ("*" + PathsProvider.GetExtensionLocked<T>())
                , searchOption).Union(Directory.GetFiles(directory, ("*" + PathsProvider.GetExtension<T>()), searchOption));
        }
    }
}
