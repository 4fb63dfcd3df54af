/*
 * Saves objects to XML files and reads them back with XmlSerializer. Both directions swallow every
 * exception, so a failed save gives no signal. A failed load returns default(T), whether the cause
 * is a missing file, bad XML or a type mismatch, and callers such as StatLoad must treat that
 * value as nothing stored.
 */
using System;
using System.IO;
using System.Xml;
using System.Xml.Serialization;

namespace App.Tools
{
	public class FileStorage
	{
		/// <summary>
		/// Serializes the object.
		/// </summary>
		/// <param name="serializableObject">Serializable object.</param>
		/// <param name="fileName">File name.</param>		
		public void SerializeObject<T>(T serializableObject, string fileName)
		{
			if (serializableObject == null)
			{
				return;
			}

			try
			{
				var xmlDocument = new XmlDocument();
				// Serializes by the object's runtime type into memory, then loads the result into
				// an XmlDocument so that Save can write the file.
				var serializer = new XmlSerializer(serializableObject.GetType());
				using (var stream = new MemoryStream())
				{
					serializer.Serialize(stream, serializableObject);
					stream.Position = 0;
					xmlDocument.Load(stream);
					xmlDocument.Save(fileName);
					stream.Close();
				}
			}
			catch (Exception ex)
			{
			}
		}

		/// <summary>
		/// Des the serialize object.
		/// </summary>
		/// <returns>The serialize object.</returns>
		/// <param name="fileName">File name.</param>
		public T DeSerializeObject<T>(string fileName)
		{
			// A null or empty file name returns default(T) without touching the disk.
			if (string.IsNullOrEmpty(fileName))
			{
				return default(T);
			}

			T objectOut = default(T);

			try
			{
				var xmlDocument = new XmlDocument();
				xmlDocument.XmlResolver = null;
				xmlDocument.Load(fileName);
				string xmlString = xmlDocument.OuterXml;

				using (StringReader read = new StringReader(xmlString))
				{
					Type outType = typeof(T);

					XmlSerializer serializer = new XmlSerializer(outType);
					// With DtdProcessing set to Prohibit, a document that contains a DTD throws
					// here, and the catch turns that into default(T).
					using (XmlReader reader = new XmlTextReader(read) { DtdProcessing = DtdProcessing.Prohibit, XmlResolver = null })
					{
						objectOut = (T)serializer.Deserialize(reader);
						reader.Close();
					}

					read.Close();
				}
			}
			catch (Exception ex)
			{
			}

			return objectOut;
		}
	}
}
