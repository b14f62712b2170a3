using Common.CompositeEvents;

namespace Common
{
    /// <summary>
    /// Base of the settings objects that live in one file each. The derived class passes the
    /// format (proto, JSON or XML service) and the file path; both stay out of the stored data.
    /// </summary>
    public class SingleFileObject<T> : ICloneable<T> where T : class
    {
        private readonly ISaveLoadObjectService _saveLoadService;
        private readonly string _path;

        public SingleFileObject(ISaveLoadObjectService saveLoadService, string path)
        {
            _saveLoadService = saveLoadService;
            _path = path;
        }

        /// <summary>
        /// The object stored in the file, or this object (its defaults) when the file is missing or
        /// cannot be read.
        /// </summary>
        public virtual T Load()
        {
            return _saveLoadService.TryLoadObject<T>(_path) ?? this as T;
        }

        /// <summary>Writes this object to its file and publishes SingletonChanged&lt;T&gt; with it.</summary>
        public virtual void Save()
        {
            _saveLoadService.SaveObject(_path, this as T);
            Workflow.EventAggregator.GetEvent<SingletonChanged<T>>().Publish(this as T);
        }

        /// <summary>
        /// A deep copy: through the protobuf contract when T has one, otherwise through JSON
        /// (public fields and properties).
        /// </summary>
        public virtual T Clone()
        {
            var self = this as T;
            if (typeof(T).HasProtoContract())
                return new ObjectCopierProto().Clone(self);
            return JsonHelper.Deserialize<T>(JsonHelper.Serialize(self));
        }
    }
}
