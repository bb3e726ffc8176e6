/*
 * Converts objects to XML strings and back with XmlSerializer; the manager uses it to store and
 * read the AchievementData array in PlayerPrefs.
 */
namespace AchievementsManager {
    using System.Xml.Serialization;
    using System.IO;

    internal static class StringSerializer {
        public static string Serialize(object obj) {
            // The serializer is built from the runtime type, so the text reads back only as that
            // same type T.
            var xmlSerializer = new XmlSerializer(obj.GetType());

            using (var stringWriter = new StringWriter()) {
                xmlSerializer.Serialize(stringWriter, obj);
                return stringWriter.ToString();
            }
        }

        public static T Deserialize<T> (string data) {
            var xmlSerializer = new XmlSerializer(typeof(T));
            using (var stringReader = new StringReader(data)) {
                return (T)xmlSerializer.Deserialize(stringReader);
            }
        }
    }
}
