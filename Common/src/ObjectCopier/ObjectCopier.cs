using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace Common.ObjectCopier {
	public static class ObjectCopier {
		/// <summary>
		/// Perform a deep copy of the object via serialization.
		/// </summary>
		/// <typeparam name="T">The type of object being copied.</typeparam>
		/// <param name="source">The object instance to copy.</param>
		/// <returns>The copied object.</returns>
		public static T Clone<T>(T source) {
			// This check runs before the null check, so a null source still throws for a
			// non-serializable T.
			if (!typeof(T).IsSerializable) { throw new ArgumentException("The type must be serializable.", "source"); }

			// Don't serialize a null object, simply return the default for that object
			if (ReferenceEquals(source, null)) { return default(T); }

			// The copy goes through a file. Each call uses its own temporary file.
			string fileName = Path.GetTempFileName();

			TextWriter write = new StreamWriter(fileName);
			XmlSerializer serializer = XmlDynamicSerializers.Get<T>();
			// Falls back to a fresh XmlSerializer when XmlDynamicSerializers has none for T.
			if (serializer == null) { serializer = new XmlSerializer(typeof (T)); }
			serializer.Serialize(write, source);
			write.Close();

			// The file is opened again only after the writer is closed, so it holds the full XML.
			XmlReader read = new XmlTextReader(new FileStream(fileName, FileMode.Open));
			T dest = (T) serializer.Deserialize(read);
			read.Close();
			File.Delete(fileName);

			return dest;
		}

	}
}
