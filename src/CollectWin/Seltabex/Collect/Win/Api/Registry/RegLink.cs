/*
 * Represents a registry link value: its data is decoded as text by the base string type but it
 * reports the Link kind. Both the BoolValue property and the two GetBoolValue overloads return
 * false whatever the text or tokens are.
 */
using System;
using System.Collections.Generic;

namespace Diag.Collect.Win.Api.Registry
{
    public class
    RegLink : RegString
    {
        [System.Text.Json.Serialization.JsonConstructor]
        internal
        RegLink (string name, Byte[]data)
            : base (name, data)
        {
        }

        public
        RegLink ()
            : base ()
        {
        }

        public override
        RegValueKind
        Kind
        {
            get { return RegValueKind.Link; }
        }

        public override bool
        BoolValue
        {
            get { return false; }
        }


        public override bool
        GetBoolValue (ICollection<string> true_tokens)
        {
            return false;
        }

        public override bool
        GetBoolValue (string true_token)
        {
            return false;
        }
    }
}
