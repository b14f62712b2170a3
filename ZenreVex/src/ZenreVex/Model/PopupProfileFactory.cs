/*
 * Factories that clone popup and HUD profiles. Each clone gets the result of Clone() on the
 * source's popup, a fresh unique id, the new name and the factory's base-object flag. It is then
 * added to the repository, optionally saved, and announced through a MultiEntityCloned event
 * carrying the source and the clone.
 */
using Common;
using Common.ObjectCopier;
using ZenreVex.Common;
using ZenreVex.Poker;
namespace ZenreVex.Model
{
    public class PopupProfileFactory : FactoryWithDialogs<PopupProfile>
    {
        public override PopupProfile CloneObject(string newName
            , PopupProfile obj2clone, bool toSave)
        {
            // IsBase comes from the factory's ToCreateBaseObject flag, not from the source; PackId
            // and the two visibility and purchase flags are copied across.
            PopupProfile newProfile = new PopupProfile(obj2clone.Popup.Clone())
            {
                Id = IdHelper.GenerateUniqueId(),
                Name = newName, IsBase = ToCreateBaseObject,
                PackId = obj2clone.PackId,
                IsHiddenInEditor = obj2clone.IsHiddenInEditor,
                ShouldBeRemovedIfNotPurchased = obj2clone.ShouldBeRemovedIfNotPurchased
            };
            Repository.Add(newProfile);
            // With toSave false the profile is only added to the repository, and the event is
            // still published.
            if (toSave)
            {
                Repository.Save(newProfile);
            }
            Workflow.EventAggregator.GetEvent<MultiEntityCloned<PopupProfile>>().Publish(new MultiEntityClonedEventArgs<PopupProfile>(obj2clone, newProfile));
            return newProfile;
        }
        public PopupProfileFactory(IObjectCopier objectCopier, bool toCreateBaseObject) : base(objectCopier, toCreateBaseObject)
        {
        }
    }
    public class HudProfileFactory : FactoryWithDialogs<HudProfile>
    {
        /// <summary>
        /// Same steps as PopupProfileFactory.CloneObject, except the popup is assigned through the
        /// Popup property instead of the constructor.
        /// </summary>
        public override HudProfile CloneObject(string newName, HudProfile obj2clone, bool toSave)
        {
            HudProfile newProfile = new HudProfile
            {
                Popup = obj2clone.Popup.Clone(), Id = global::Common.IdHelper.GenerateUniqueId(), Name = newName,
                IsBase = ToCreateBaseObject, PackId = obj2clone.PackId, IsHiddenInEditor = obj2clone.IsHiddenInEditor,
                ShouldBeRemovedIfNotPurchased = obj2clone.ShouldBeRemovedIfNotPurchased
            };
            Repository.Add(newProfile);
            if (toSave)
            {
                Repository.Save(newProfile);
            }
            Workflow.EventAggregator.GetEvent<MultiEntityCloned<HudProfile>>().Publish(new MultiEntityClonedEventArgs<HudProfile>(obj2clone, newProfile));
            return newProfile;
        }
        public HudProfileFactory(IObjectCopier objectCopier, bool toCreateBaseObject) : base(objectCopier, toCreateBaseObject)
        {
        }
    }
}
