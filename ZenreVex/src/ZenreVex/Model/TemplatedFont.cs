/*
 * Wraps font options in a template entity that protobuf writes as member 1. Convert builds a new
 * instance holding the given options.
 */
using Common;
using ProtoBuf;
using System;
using ZenreVex.Common;

namespace ZenreVex.Model
{
	[Serializable]
	[ProtoContract]
	public class TemplatedFont : MultiEntity, IConverter<FontOptions, TemplatedFont>
	{
		public TemplatedFont Convert(FontOptions obj)
		{
			return new TemplatedFont
			{
				FontOptions = obj,
			};
		}

		[NonSerialized]
		[ProtoMember(1)]
		public FontOptions FontOptions = new FontOptions();
	}
}
