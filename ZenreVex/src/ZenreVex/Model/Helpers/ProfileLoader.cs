/*
 * Reads a popup profile or a HUD profile from a file path. Both methods first call
 * ModelModule.LoadProtoMetadata and then load the typed object through a new SaveLoadObjectProto.
 */
using Common;

namespace ZenreVex.Model.Helpers
{
    public class ProfileLoader
    {
        public static PopupProfile LoadPopupProfile(string path)
        {
            ModelModule.LoadProtoMetadata();

            var saveLoadObject = new SaveLoadObjectProto();

            return saveLoadObject.LoadObject<PopupProfile>(path);
        }

        public static HudProfile LoadHudProfile(string path)
        {
            ModelModule.LoadProtoMetadata();

            var saveLoadObject = new SaveLoadObjectProto();

            return saveLoadObject.LoadObject<HudProfile>(path);
        }
    }
}
