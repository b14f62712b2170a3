using System.Linq;
using App.Choices;
using Common;
using ZenreVex.Common;
using Placeholders;

namespace ZenreVex.Model
{
    public partial class ModelModule
    {
        /// <summary>
        /// Entities that their pack marks ShouldBeRemovedIfNotPurchased leave the repository unless
        /// the licence holds that pack. Their files stay, so a later purchase brings them back.
        /// </summary>
        public static void RemoveHighlyLockedMultiEntities<T>() where T : MultiEntity
        {
            var repository = Workflow.GetOrThrow<EntityRepository<T>>();
            foreach (var entity in repository.Entities.Where(e => e.ShouldBeRemovedIfNotPurchased && e.IsLocked && !AccessGuard.A(e.PackId)).ToList())
            {
                repository.RemoveFromMemory(entity);
            }
        }
    }
}
