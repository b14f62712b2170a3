/*
 * Wraps one SerialInfo as protobuf field 1 in a type deriving from Z, and the protected
 * constructor serves deserialization.
 */
using Placeholders;
using ProtoBuf;

namespace o
{
    [Tag(1)]
	[Data(0)]
	[ProtoContract]
	internal class SerialInfoContainer : Z
	{
		[ProtoMember(1)]
		public SerialInfo Info
		{
			get
			{
				return this.info;
			}
			set
			{
				this.info = value;
			}
		}
		protected SerialInfoContainer()
		{
		}
		public SerialInfoContainer(SerialInfo info)
		{
			this.Info = info;
		}
		private SerialInfo info;
	}
}
