/*
 * Defines two model classes and a pair of view models. SomeViewModel1 hides the base Model with a
 * property typed to SomeModel1 and keeps both properties set when built or given a SomeModel1.
 * SomeClient holds one field of each model type.
 */
namespace Common.MVVM.ViewModels
{
    public class SomeModel
    { }
    public class SomeModel1 : SomeModel
    { }
}

namespace Common.MVVM.ViewModels
{
    public class SomeViewModel : ViewModelBaseNew, IViewModel<SomeModel>
    {

        #region [-- Properties --]

        /// <summary>
        /// The interface view reads the SomeModel property, so for a SomeViewModel1 it returns the
        /// base-typed copy.
        /// </summary>
        object IViewModel.Model => Model;

        public SomeModel Model { get; private set; }

        #endregion [-- Properties --]


        public SomeViewModel(SomeModel model)
        {
            SetModel(model);
        }

        public virtual void ApplyChanges()
        {
        }
        public void SetModel(SomeModel model)
        {
            Model = model;
        }
    }
}

namespace Common.MVVM.ViewModels
{
    public class SomeViewModel1 : SomeViewModel, IViewModel<SomeModel1>
    {

        #region [-- Properties --]

        /// <summary>
        /// This hides the base property rather than overriding it, so code holding a SomeViewModel
        /// reference reads the base Model instead.
        /// </summary>
        public new SomeModel1 Model { get; private set; }

        #endregion [-- Properties --]

        /// <summary>
        /// The base constructor sets the base Model first, and this body then sets the hiding
        /// property.
        /// </summary>
        public SomeViewModel1(SomeModel1 model) : base(model) { Model = model; }

        public override void ApplyChanges()
        {
            base.ApplyChanges();
        }

        /// <summary>
        /// This is an overload of the base SetModel, not an override. Passing a plain SomeModel to
        /// a SomeViewModel1 updates only the base Model.
        /// </summary>
        public void SetModel(SomeModel1 model)
        {
            Model = model;
            base.SetModel(model);
        }
    }

    public class SomeClient
    {
        public SomeModel SomeModel;
        public SomeModel1 SomeModel1;
    }
}
