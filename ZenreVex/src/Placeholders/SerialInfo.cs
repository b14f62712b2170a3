/*
 * Pairs a name with a serial string as protobuf fields 1 and 2; the attached Placeholders
 * attributes carry values only.
 */
using Placeholders;
using ProtoBuf;

namespace Placeholders
{
    [Tag(1)]
	[Data(0)]
	[ProtoContract]
	internal class SerialInfo
	{
		[ProtoMember(1)]
		public string Name
		{
			get
			{
				return this.name;
			}
			set
			{
				this.name = value;
			}
		}
        [ProtoMember(2)]
        [Data(2)]
        public string Serial
        {
            [Tag(2)]
            get
            {
                return this.serial;
            }
            [Tag(2)]
            set
            {
                this.serial = value;
            }
        }
		/// <summary>
		/// Parameterless constructor that protobuf-net can use when deserializing, before it sets
		/// the members.
		/// </summary>
		protected SerialInfo()
		{
		}
		public SerialInfo(string name, [Data(2)] string serial)
		{
			this.Name = name;
			this.Serial = serial;
		}
		private string name;
        [Data(2)]
        private string serial;
	}
}
