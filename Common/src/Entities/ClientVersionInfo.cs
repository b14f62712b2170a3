/*
 * Holds a four-part client version that protobuf-net serializes as fields 1 to 4, parses it from
 * dotted text and formats it back with ToString. Every comparison goes through CompareVersion, so
 * IsHigher, IsHigherOrEqual and IsLower compare this instance against the arguments.
 */
using System;
using ProtoBuf;

namespace Common.Entities {
	[ProtoContract]
	public class ClientVersionInfo {
		[ProtoMember(1)]
		public int Main;
		[ProtoMember(2)]
		public int Major;
		[ProtoMember(3)]
		public int Minor;
		[ProtoMember(4)]
		public int Fix;

		public static ClientVersionInfo Parse(string str) {
			// Only the first four dot-separated parts are read; fewer parts throw
			// IndexOutOfRangeException and non-numeric parts throw FormatException.
			string[] splits = str.Split('.');
			return new ClientVersionInfo {
				Main = Convert.ToInt32(splits[0]),
				Major = Convert.ToInt32(splits[1]),
				Minor = Convert.ToInt32(splits[2]),
				Fix = Convert.ToInt32(splits[3])
			};
		}

		public long Hash {
			get { return VersionHash(Main, Major, Minor, Fix); }
		}

		public bool IsHigherOrEqual(int first, int second, int third, int fourth) {
			return CompareVersion(first, second, third, fourth) >= 0;
		}


		public bool IsHigher(int first, int second, int third, int fourth) {
			return CompareVersion(first, second, third, fourth) > 0;
		}


		public bool IsLower(int first, int second, int third, int fourth) {
			return CompareVersion(first, second, third, fourth) < 0;
		}

		private static long VersionHash(int first, int second, int third, int fourth) {
			return fourth + third * 10000 + second * 100 * 10000 + first * 10 * 100 * 10000;
		}

		private int CompareVersion(int first, int second, int third, int fourth) {
			if (Main != first) return Main.CompareTo(first);
			if (Major != second) return Major.CompareTo(second);
			if (Minor != third) return Minor.CompareTo(third);
			return Fix.CompareTo(fourth);
		}

		public bool IsHigher(ClientVersionInfo other) {
			return CompareVersion(other.Main, other.Major, other.Minor, other.Fix) > 0;
		}

		public override string ToString() {
			return string.Format("{0}.{1}.{2}.{3}", Main, Major, Minor, Fix);
		}
	}
}
