using Common;
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.Model
{
    /// <summary>
    /// Either a reference to a stored <see cref="Template{T}"/> (TemplateId != 0) or a custom value.
    /// </summary>
    [ProtoContract]
    public class Templatable<T> : IHasIsDefault where T : class
    {
        [ProtoMember(1)]
        public int TemplateId;

        [ProtoMember(2)]
        public T CustomValue;

        public Templatable()
        {
        }

        public Templatable(int templateId)
        {
            TemplateId = templateId;
        }

        public Templatable(T customValue)
        {
            CustomValue = customValue;
        }

        public T Value => TemplateId != 0 ? TemplateId.FindEntity<Template<T>>()?.Value : CustomValue;

        public void SetCustomValue(T value)
        {
            TemplateId = 0;
            CustomValue = value;
        }

        public bool IsValid() => TemplateId != 0 ? TemplateId.IsValidEntityId<Template<T>>() : CustomValue != null;

        public bool IsDefault() => TemplateId == 0 && (CustomValue == null || (CustomValue as IHasIsDefault)?.IsDefault() == true);
    }
}
