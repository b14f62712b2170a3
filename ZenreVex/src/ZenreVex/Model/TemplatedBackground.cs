/*
 * Wraps a background string in a protobuf-serialized template entity. Convert builds a new
 * instance from a string; a fresh instance holds "Transparent".
 */
using Common;
using ZenreVex.Common;
using ProtoBuf;

namespace ZenreVex.Model
{
	[ProtoContract]
	public class TemplatedBackground : MultiEntity, IConverter<string, TemplatedBackground>
	{
		public TemplatedBackground Convert(string obj)
		{
			return new TemplatedBackground
			{
				Background = obj,
			};
		}

		[ProtoMember(1)]
		public string Background = "Transparent";
	}
}
