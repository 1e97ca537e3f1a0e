/*
 * Represents a report document as a collection of elements and runs its lifecycle hooks. Before
 * display, it loads resources and then data from the file's database, and only then notifies the
 * before-display elements selected for that display. Before serialization, it notifies the
 * before-serialize elements the same way. Documents are read from an archive entry as UTF-8 JSON.
 * A private helper renders the document as XML.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using Portable.Xaml.Markup;
using Diag.Lib;

namespace Diag.Document {
    [Serializable]
    [ContentProperty("Items")]
    public class SdDoc : Collection<Element> {
        public void BeforeSerialize(Display display, ISdFile sdFile) {
            if(Items == null)
                return;

            foreach(var item in this.Find<IBeforeSerialize>(display).Select(p => p)) {
                item.BeforeSerialize(sdFile);
            }
        }

        public IEnumerable<Element> GetItemsFor(Display display) {
            return this.Find<Element>(display);
        }

        public void BeforeDisplay(ISdFile sdFile, Display display) {
            // The two loads run before any hook, so BeforeDisplay implementations see the loaded
            // content.
            LoadResource.All(sdFile.DbFile, this);
            Load.All(sdFile.DbFile, this);
            BeforeDisplayLoaded(sdFile, display);
        }

        void BeforeDisplayLoaded(ISdFile sdFile, Display display) {
            if(Items == null)
                return;

            foreach(var item in this.Find<IBeforeDisplay>(display).Select(p => p)) {
                item.BeforeDisplay(sdFile);
            }
        }

        string ToXml() {
            try {
                var stream = new MemoryStream();
                // The serializer is built for the runtime type, so a subclass is written with its
                // own members.
                var serializer = new XmlSerializer(GetType());
                var streamWriter = new StreamWriter(stream, Encoding.UTF8);
                var settings = new XmlWriterSettings {
                    Indent = true,
                    NewLineOnAttributes = true,
                    NewLineHandling = NewLineHandling.None
                };

                using(var xmlWriter = XmlWriter.Create(streamWriter, settings)) {
                    serializer.Serialize(xmlWriter, this);
                }

                // With a null resolver, reparsing the written XML fetches no external resources.
                // The stream is rewound so that loading starts at the first byte written.
                var xmlDocument = new XmlDocument { XmlResolver = null };
                stream.Position = 0;
                var reader = new StreamReader(stream);
                xmlDocument.Load(reader);

                return xmlDocument.OuterXml;

            } catch(Exception ex) {
                // The exception is logged and then rethrown, so callers still receive the original
                // exception.
                LogFile.Current.Write(ex, null, false);
                throw;
            }
        }

        public static SdDoc LoadFromArchive(ArchiveReader archiveReader, string archivePath, Version version) {
            var stream = new MemoryStream();
            archiveReader.Read(archivePath, stream, true);
            stream.Position = 0;

            // GetBuffer can be longer than the data written, so decoding stops at Length bytes.
            // The version is handed to the JSON reader.
            return Json.FromJsonString<SdDoc>(Encoding.UTF8.GetString(stream.GetBuffer(), 0, (int)stream.Length), version, null);
        }
    }
}
