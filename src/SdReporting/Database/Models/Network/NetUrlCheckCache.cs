/*
 * Holds one URL check result as a plain object, and Create copies every field one-to-one into a
 * new NetUrlCheck, which it returns as a RealmObject.
 */
using System.ComponentModel.DataAnnotations;
using Realms;

namespace Diag.Database.Models.Network {
    public sealed class NetUrlCheckCache : IRealmObjectCache {

        [PrimaryKey]
        public string Id { get; set; }

        public string ProductShortNameStr { get; set; }

        public string Group { get; set; }

        public string StatusStr { get; set; }
        /// <summary>
        /// StatusStr and StatusI are stored side by side and Create copies both unchanged, so
        /// nothing here keeps them consistent with each other.
        /// </summary>
        public int StatusI { get; set; }

        public string Url { get; set; }
        public int Port { get; set; }

        public string CheckByStr { get; set; }

        public string Method { get; set; }

        public string Expected { get; set; }

        public string Response { get; set; }

        public string ResponseHttpStatusCodeStr { get; set; }

        public string Purpose { get; set; }
        public string Error { get; set; }

        /// <summary>
        /// Returns a new object on every call, and converts or validates no value, so null strings
        /// and zero numbers are copied as they are.
        /// </summary>
        public RealmObject Create() {
            return new NetUrlCheck() {
                Id= Id,

                ProductShortNameStr= ProductShortNameStr,

                Group= Group,

                StatusStr= StatusStr,
                StatusI = StatusI,

                Url = Url,
                Port = Port,

                CheckByStr = CheckByStr,

                Method = Method,

                Expected = Expected,

                Response = Response,

                ResponseHttpStatusCodeStr = ResponseHttpStatusCodeStr,

                Purpose = Purpose,
                Error = Error
            };
        }
    }

}
