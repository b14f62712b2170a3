using ZenreVex.HandScreening;

namespace HandFrameBuilding
{
	public struct WireTag
	{
		public int FieldNumber;
		public ProtoFieldTypes WireType;

		/// <summary>
		/// Tag = field &lt;&lt; 3 | wire type. Field 15 gives 0x7A, one byte; field 16 gives 0x80
		/// 0x01, two bytes.
		/// </summary>
		public int GetHeaderLength()
		{
			if (FieldNumber < 16)
				return 1;
			else
				return 2;
		}

		public byte[] EncodeTag()
		{
			return VarintCodec.EncodeVarInt(FieldNumber << 3 | (int)WireType);
		}

		public static bool TryDecode(byte b, out WireTag tag)
		{
			int offsetlessByte = b;
			offsetlessByte &= (1 << 3) - 1;

			tag = new WireTag();

			// Wire types 6 and 7 are rejected.
			if (offsetlessByte > 5)
				return false;

			tag = new WireTag
			      {
				      FieldNumber = b >> 3,
				      WireType = (ProtoFieldTypes)offsetlessByte
			      };

			return true;
		}
	}

	public static class WireTypeExtensions
	{
		public static ProtoFieldTypes GetWireType(this byte b)
		{
			return (ProtoFieldTypes)(b & (1 << 3) - 1);
		}
	}
}
