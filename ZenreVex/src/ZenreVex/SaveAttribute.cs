/*
 * Attribute pairing a path string with a SaveMethods value; the constructor sets both, and both
 * stay publicly settable.
 */
using System;

namespace ZenreVex
{
	public class SaveAttribute : Attribute
	{
		private string m_path;
		private SaveMethods m_method;

		public string Path
		{
			get { return m_path; }
			set { m_path = value; }
		}

		public SaveMethods SaveMethod
		{
			get { return m_method; }
			set { m_method = value; }
		}

		public SaveAttribute( string path, SaveMethods method )
		{
			Path = path;
			SaveMethod = method;
		}
	}
}
