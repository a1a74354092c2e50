/*
 * Converts a collection of chart drawing objects to an XML element and back. The collection is
 * wrapped in this class so `XmlSerializer` has a root type. Every type in `ObjectManager.AllTypes`
 * is registered as an extra type, so derived objects in the collection can be written and read.
 * One serializer is built on first use and reused by both directions.
 */
using System;
using System.Text;
using Easychart.Finance.Objects;
using System.Xml;
using System.IO;
using System.Xml.Serialization;

namespace Solvelin.Ace.UI
{
    [Serializable]
    public class DrawObjectsSerializer
    {
        ObjectCollection m_Objects;
        /// <summary>
        /// `XmlSerializer` needs a public parameterless constructor to deserialize.
        /// </summary>
        public DrawObjectsSerializer()
        {
            m_Objects = new ObjectCollection();
        }

        public DrawObjectsSerializer(ObjectCollection objects)
        {
            m_Objects = objects;
        }

        public ObjectCollection Objects
        {
            get { return m_Objects; }
            set { m_Objects = value; }
        }

        static XmlSerializer m_ObjectsSerializer;
        public static XmlSerializer ObjectsSerializer
        {
            get
            {
                if (m_ObjectsSerializer == null)
                {
                    // Building this serializer is costly, so it is cached in the static field.
                    m_ObjectsSerializer = new XmlSerializer(typeof(DrawObjectsSerializer), ObjectManager.AllTypes.ToArray(typeof(Type)) as Type[]);
                }
                return m_ObjectsSerializer;
            }
        }

        public static XmlElement ObjectsToXml(ObjectCollection objects)
        {
            XmlSerializer os = ObjectsSerializer;
            XmlDocument doc = new XmlDocument();
            using (MemoryStream ms = new MemoryStream())
            {
                DrawObjectsSerializer dos = new DrawObjectsSerializer(objects);
                // The empty namespace set stops the `xmlns` attributes from being written on the
                // root.
                os.Serialize(ms, dos, new XmlSerializerNamespaces(new XmlQualifiedName[0]));
                // The stream must be rewound, or `Load` would start at the end of the written
                // data.
                ms.Seek(0, SeekOrigin.Begin);
                doc.Load(ms);
            }
            return doc.DocumentElement;
        }

        public static ObjectCollection XmlToObjects(XmlElement element)
        {
            XmlSerializer os = ObjectsSerializer;
            // The element's outer XML is re-encoded as UTF-8 bytes so the serializer can read it
            // as a stream.
            MemoryStream ms = new MemoryStream(Encoding.UTF8.GetBytes(element.OuterXml));
            DrawObjectsSerializer dos = (DrawObjectsSerializer)os.Deserialize(ms);
            return dos.Objects;                    
        }
    }
}
