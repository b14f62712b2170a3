/*
 * Lazily loaded single instance, saved with protobuf to Config\Language.cg under the working
 * directory, holding an optional chosen language. Language falls back to the default when none is
 * stored.
 */
namespace ZenreVex.Config
{
	using System;

	using ProtoBuf;

	using Common;

	using global::Common;

	[ProtoContract]
	public class ConfigLanguage : SingleFileObject<ConfigLanguage>
	{
		private static ConfigLanguage _I;

		[ProtoMember(1)]
		public Languages? CustomLanguage;

		public static ConfigLanguage I
		{
			get
			{
				return _I ?? (_I = (new ConfigLanguage()).Load());
			}
		}

		public static ConfigLanguage Instance => I;

		public ConfigLanguage()
			: base(new SaveLoadObjectProto(), Environment.CurrentDirectory + @"\Config\Language.cg")
		{ }

		public Languages Language
		{
			get { return this.CustomLanguage ?? LanguageHelper.GetDefaultLanguage(); }
		}
	}
}
