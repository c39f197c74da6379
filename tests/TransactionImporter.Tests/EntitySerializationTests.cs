using System.IO;
using System.Xml;
using BriveVel;
using QuickBookEntities;
using Xunit;

namespace TransactionImporter.Tests
{
    public class EntitySerializationTests
    {
        [Fact]
        public void SavedReferenceIsAPlainElementAndSkipsAnEmptyListID()
        {
            string path = Path.GetTempFileName();
            ObjectXMLSerializer<ClassRef>.Save(new ClassRef(string.Empty, "Retail"), path);
            XmlDocument doc = new XmlDocument();
            doc.Load(path);
            File.Delete(path);
            Assert.Equal("ClassRef", doc.DocumentElement.Name);
            Assert.Equal("<FullName>Retail</FullName>", doc.DocumentElement.InnerXml);
        }
    }
}
