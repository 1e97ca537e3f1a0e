/*
 * Defines a Realm-persisted record of one IP routing table entry, holding destination, mask, next
 * hop, interface index and the protocol that supplied the route, mostly as text. Every stored
 * property follows one pattern. When the object is attached to a realm, it reads and writes the
 * database column by name. Otherwise it uses a private backing field and raises a change
 * notification. RoutingProtocol is derived on read from RoutingProtocolStr, and ToString builds a
 * labelled multi-line summary.
 */
using Realms;
using System.Text;
using Diag.Lib;

namespace Diag.Database.Models.Network
    {
    public sealed class NetIpRoute : RealmObject
        {
        public class Enums
            {
            /// <summary>
            /// Member values are explicit: 0 through 14 run in sequence, and Unknown is set apart
            /// at 100.
            /// </summary>
            public enum RoutingProtocolType
                {
                Other = 0,
                Local = 1,
                Interface = 2,
                StaticNetworkManagement = 3,
                ICMPRedirect = 4,
                EGP = 5,
                GGP = 6,
                Hellospeak = 7,
                RIP = 8,
                IS_IS = 9,
                ES_IS = 10,
                IGRP = 11,
                BBN = 12,
                OSPF = 13,
                BGP = 14,
                Unknown = 100
                }
            }

        [PreserveAttribute]
        public string Protocol
            {
            // IsManaged becomes true once the object has been added to a realm, and from then on
            // the value comes from the stored column named by the string. That string must stay
            // identical to the property name, and the private field is no longer read.
            get { return IsManaged ? (string)this.GetValue("Protocol") : _Protocol; }
            set
                {
                    // An unmanaged object, such as one still being filled before it is added,
                    // keeps the value in its own field and raises PropertyChanged itself.
                    if (!IsManaged)
                        {
                        _Protocol = value;
                        RaisePropertyChanged("Protocol");
                        }
                    else
                        {
                        // Writing a managed object goes through Realm, which requires the caller
                        // to be inside a write transaction on that realm.
                        this.SetValue("Protocol", value);
                        }
                }
            }

        /// <summary>
        /// Read only while the object is unmanaged; once it is managed, the getter bypasses it.
        /// </summary>
        string _Protocol;

        [PreserveAttribute]
        public string Destination
            {
            get { return IsManaged ? (string)this.GetValue("Destination") : _Destination; }
            set
                {
                    if (!IsManaged)
                        {
                        _Destination = value;
                        RaisePropertyChanged("Destination");
                        }
                    else
                        {
                        this.SetValue("Destination", value);
                        }
                }
            }

        string _Destination;

        [PreserveAttribute]
        public string NetMask
            {
            get { return IsManaged ? (string)this.GetValue("NetMask") : _NetMask; }
            set
                {
                    if (!IsManaged)
                        {
                        _NetMask = value;
                        RaisePropertyChanged("NetMask");
                        }
                    else
                        {
                        this.SetValue("NetMask", value);
                        }
                }
            }

        string _NetMask;

        [PreserveAttribute]
        public string NextHop
            {
            get { return IsManaged ? (string)this.GetValue("NextHop") : _NextHop; }
            set
                {
                    if (!IsManaged)
                        {
                        _NextHop = value;
                        RaisePropertyChanged("NextHop");
                        }
                    else
                        {
                        this.SetValue("NextHop", value);
                        }
                }
            }

        string _NextHop;

        /// <summary>
        /// Gets or sets a value indicating the index of the local interface through which the next hop associated with this route is reachable.
        /// </summary>
        [PreserveAttribute]
        public int InterfaceIndex
            {
            // The cast assumes the stored column holds an integer; an unmanaged object that never
            // had this set reports 0.
            get { return IsManaged ? (int)this.GetValue("InterfaceIndex") : _InterfaceIndex; }
            set
                {
                    if (!IsManaged)
                        {
                        _InterfaceIndex = value;
                        RaisePropertyChanged("InterfaceIndex");
                        }
                    else
                        {
                        this.SetValue("InterfaceIndex", value);
                        }
                }
            }

        int _InterfaceIndex;

        /// <summary>
        /// Gets or sets a value indicating the routing mechanism via which the route was learned.
        /// See MIB-II documentation (section 6.6) for more information.
        /// </summary>
        [PreserveAttribute]
        public string RoutingProtocolStr
            {
            get { return IsManaged ? (string)this.GetValue("RoutingProtocolStr") : _RoutingProtocolStr; }
            set
                {
                    if (!IsManaged)
                        {
                        _RoutingProtocolStr = value;
                        RaisePropertyChanged("RoutingProtocolStr");
                        }
                    else
                        {
                        this.SetValue("RoutingProtocolStr", value);
                        }
                }
            }

        string _RoutingProtocolStr;

        /// <summary>
        /// Gets or sets a value indicating the routing mechanism via which the route was learned.
        /// See MIB-II documentation (section 6.6) for more information.
        /// </summary>
        public Enums.RoutingProtocolType RoutingProtocol
            {
            // It has no setter and no backing field, so it is recomputed from RoutingProtocolStr
            // on every read and follows any change to that text. Realm does not persist
            // getter-only properties, so no column exists for it.
            get { return SdConvert.GetEnum<Enums.RoutingProtocolType>(this.RoutingProtocolStr); }
            }

        [PreserveAttribute]
        public string RoutingProtocolFullStr
            {
            get { return IsManaged ? (string)this.GetValue("RoutingProtocolFullStr") : _RoutingProtocolFullStr; }
            set
                {
                    if (!IsManaged)
                        {
                        _RoutingProtocolFullStr = value;
                        RaisePropertyChanged("RoutingProtocolFullStr");
                        }
                    else
                        {
                        this.SetValue("RoutingProtocolFullStr", value);
                        }
                }
            }

        string _RoutingProtocolFullStr;

        /// <summary>
        /// Produces one labelled line each for Protocol, Destination, NetMask and the two routing
        /// protocol strings. NextHop, InterfaceIndex and the derived RoutingProtocol are not
        /// printed.
        /// </summary>
        public override string ToString()
            {
            var sb = new StringBuilder();

            // Concatenating a null value yields only the label, so a null Protocol gives the line
            // "Protocol: ".
            sb.AppendLine("Protocol: " + Protocol);
            sb.AppendLine("Destination: " + Destination);
            sb.AppendLine("NetMask: " + NetMask);
            sb.AppendLine("RoutingProtocolStr: " + RoutingProtocolStr);
            sb.AppendLine("RoutingProtocolFullStr: " + RoutingProtocolFullStr);

            // The result ends with a line terminator after the last field, because AppendLine adds
            // one after each entry.
            return sb.ToString();
            }
        }
    }
