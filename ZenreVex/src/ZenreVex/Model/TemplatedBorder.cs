/*
 * Wraps border options in a template entity that protobuf writes as member 1. Convert builds a new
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
	public class TemplatedBorder : MultiEntity, IConverter<BorderOptions, TemplatedBorder>
	{
		public TemplatedBorder Convert(BorderOptions obj)
		{
			return new TemplatedBorder
			{
				BorderOptions = obj,
			};
		}

		[NonSerialized]
		[ProtoMember(1)]
		public BorderOptions BorderOptions = new BorderOptions();
	}
}
