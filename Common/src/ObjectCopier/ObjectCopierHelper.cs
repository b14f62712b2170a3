/*
 * Returns an ObjectCopierProto when the type HasProtoContract, and null for any other type.
 */
using System;

namespace Common.ObjectCopier {
	public class ObjectCopierHelper {
		public static IObjectCopier GetCopier(Type type) {
			if (type.HasProtoContract()) { return new ObjectCopierProto(); }
			return null;
		}
	}
}
