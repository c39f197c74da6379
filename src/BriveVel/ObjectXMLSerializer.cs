using System.IO;
using System.Xml.Serialization;

namespace BriveVel
{
    /// <summary>
    /// Writes an object to an XML file through XmlSerializer; the entry classes save themselves
    /// with it before their elements are put into a qbXML request.
    /// </summary>
    public static class ObjectXMLSerializer<T> where T : class
    {
        /// <summary>
        /// Serializes obj to the file at path, replacing the file when it exists.
        /// </summary>
        public static void Save(T obj, string path)
        {
            XmlSerializer serializer = new XmlSerializer(typeof(T));
            using (StreamWriter writer = new StreamWriter(path, false))
            {
                serializer.Serialize(writer, obj);
            }
        }
    }
}
