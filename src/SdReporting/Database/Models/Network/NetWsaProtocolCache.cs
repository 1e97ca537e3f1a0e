/*
 * An IRealmObjectCache holder that mirrors the stored columns of NetWsaProtocol with plain
 * properties. Create copies all fourteen into a new, unmanaged NetWsaProtocol. AddressFamilyType
 * is also offered here, so the parsed family can be read before any Realm object exists.
 */
using Realms;

namespace Diag.Database.Models.Network
{
    public sealed class NetWsaProtocolCache : IRealmObjectCache
    {
        public string EntryType { get; set; }

        public string Description { get; set; }

        public string ProviderId { get; set; }

        public int EntryId { get; set; }

        public int Version { get; set; }

        public string AddressFamily { get; set; }

        public string AddressFamilyStr { get; set; }

        /// <summary>
        /// Uses the same parse of AddressFamily as the model, so both give the same result for the
        /// same text. It is not copied in Create because the model computes it itself.
        /// </summary>
        public NetWsaProtocol.Enums.AddressFamilyType AddressFamilyType => Diag.Lib.SdConvert.GetEnum<NetWsaProtocol.Enums.AddressFamilyType>(AddressFamily);

        public int MaxLength { get; set; }

        public int MinLength { get; set; }

        public string Socket { get; set; }

        public string SocketStr { get; set; }

        public string Protocol { get; set; }

        public string ProtocolStr { get; set; }

        public int ChainLength { get; set; }

        /// <summary>
        /// Copies field by field. A column added to NetWsaProtocol must also be added here and to
        /// this initializer, or it is stored with its default value.
        /// </summary>
        public RealmObject Create()
        {
            return new NetWsaProtocol
            {
                EntryType = EntryType,
                Description = Description,
                ProviderId = ProviderId,
                EntryId = EntryId,
                Version = Version,
                AddressFamily = AddressFamily,
                AddressFamilyStr = AddressFamilyStr,
                MaxLength = MaxLength,
                MinLength = MinLength,
                Socket = Socket,
                SocketStr = SocketStr,
                Protocol = Protocol,
                ProtocolStr = ProtocolStr,
                ChainLength = ChainLength
            };
        }
    }
}
