/*
 * Serialized protobuf form of ReportFiltersState, storing file paths instead of loaded filters.
 */
using System.Collections.Generic;
using ProtoBuf;

namespace ZenreVex.DataView.Reports
{
	[ProtoContract]
	public class ReportFiltersStateInfo
	{
		/// <summary>
		/// Tags 1–3 identify fields in stored data; renumbering them changes how saved state is
		/// read.
		/// </summary>
		[ProtoMember(1)]
		public ReportFilter CustomFilter;
		[ProtoMember(2)]
		public string ActiveFilterFile;
		[ProtoMember(3)]
		public List<string> LastFiltersFiles = new List<string>();
	}
}
