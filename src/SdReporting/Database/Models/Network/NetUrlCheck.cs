/*
 * Holds one URL check as a Realm object: its target (Url, Port, Method), how the result is judged
 * (CheckByStr against Expected), and what came back (Response, ResponseHttpStatusCodeStr, Error,
 * StatusStr). Every enum-like value is stored as a string column and read through a getter-only
 * property that converts it with SdConvert.GetEnum on each access. Having no setter, those typed
 * properties are not stored, so the string fields remain the only source of truth and must be
 * written by callers.
 */
using static Diag.Database.Models.DalreLin.SdFact.Enums;
using Diag.Lib;
using PropertyChanged;
using Realms;
using System.Net;

namespace Diag.Database.Models.Network
{
    [Preserve(AllMembers = true, Conditional = false)]
    public sealed class NetUrlCheck : RealmObject
    {
        #region UrlCheck

        /// <summary>
        /// Primary key, so each stored check needs its own Id.
        /// </summary>
        [PrimaryKey]
        [DoNotNotify]
        [Preserve]
        public string Id { get; set; }

        /// <summary>
        /// Indexed so that checks can be filtered by product, and below by group, without a full
        /// scan.
        /// </summary>
        [Indexed]
        [DoNotNotify] 
        [Preserve] 
        public string ProductShortNameStr { get; set; }
        /// <summary>
        /// Re-parsed from ProductShortNameStr on every read; the result is not cached or stored.
        /// </summary>
        public ProductName.ProductShortName ProductShortName => SdConvert.GetEnum<ProductName.ProductShortName>(ProductShortNameStr) ;

        [Indexed]
        [DoNotNotify] 
        [Preserve] 
        public string Group { get; set; }

        [DoNotNotify] 
        [Preserve] 
        public string StatusStr { get; set; }

        [DoNotNotify] 
        [Preserve] 
        public int StatusI { get; set; }
        public Database.Models.DalreLin.SdFact.Enums.Status Status => SdConvert.GetEnum<Diag.Database.Models.DalreLin.SdFact.Enums.Status>(StatusStr);

       
        [DoNotNotify] 
        [Preserve] 
        public string Url { get; set; }
        
        [DoNotNotify] 
        [Preserve] 
        public int Port { get; set; }

        [DoNotNotify] 
        [Preserve] 
        public string CheckByStr { get; set; }
        public class Enums
        {
            /// <summary>
            /// Equal, Contains, StartsWith and Status are the only four distinct numbers; every
            /// other name is an alias sharing one of those values.
            /// </summary>
            public enum CheckByType
            {
                Equal,
                Contains,
                StartsWith,
                Status,
                // Names the url checkers use for the same checks.
                equal = Equal,
                ResponseEquals = Equal,
                contains = Contains,
                TextContains = Contains,
                StringInResult = Contains,
                byText = Contains,
                ResponseTrimmedEquals = Contains,
                startsWith = StartsWith,
                statusCode = Status,
                StatusCode = Status,
                RetriveUrl = Status,
            }
        }
        public Enums.CheckByType CheckBy => SdConvert.GetEnum<Enums.CheckByType>(CheckByStr);

        [DoNotNotify] 
        [Preserve] 
        public string Method { get; set; }

        [DoNotNotify] 
        [Preserve] 
        public string Expected { get; set; }

        [DoNotNotify] 
        [Preserve] 
        public string Response { get; set; }

        [DoNotNotify] 
        [Preserve] 
        public string ResponseHttpStatusCodeStr { get; set; }
        /// <summary>
        /// Parsed from the stored text on each read, like the other typed properties.
        /// </summary>
        public HttpStatusCode ResponseHttpStatusCode => SdConvert.GetEnum<HttpStatusCode>(ResponseHttpStatusCodeStr);

        [DoNotNotify] 
        [Preserve] 
        public string Purpose { get; set; }

        [DoNotNotify] 
        [Preserve] 
        public string Error { get; set; }

        #endregion
    }
}
