/*
 * Represents a registry string whose text may contain environment-variable references, keeping the
 * raw text from the base string type and an expanded copy. Expansion happens once at construction
 * unless an already-expanded value is passed in. The boolean checks accept a match against either
 * form.
 */
using System;
using System.Collections.Generic;

namespace Diag.Collect.Win.Api.Registry
{
    public class
    RegExpandString : RegString
    {
        private string m_expanded_value;

        internal
        RegExpandString (string name, Byte[] data, string expanded_value = null)
            : base (name, data)
        {
            // A null expanded_value means none was supplied, so the raw text is expanded against
            // the current process environment; a supplied value is kept as given.
            if (expanded_value == null)
            {
                m_expanded_value = Environment.ExpandEnvironmentVariables (StringValue);
            }
            else
            {
                m_expanded_value = expanded_value;
            }
        }

        public
        RegExpandString ()
            : base ()
        {
        }


        public
        RegExpandString (string name, string value)
            : base (name, value)
        {
            m_expanded_value = Environment.ExpandEnvironmentVariables (StringValue);
        }

        public override RegValueKind
        Kind
        {
            get { return RegValueKind.ExpandString; }
        }

        public override string
        ExpandedValue
        {
            get { return m_expanded_value; }
        }

        public override bool
        GetBoolValue (ICollection<string> true_tokens)
        {
            if (base.GetBoolValue (true_tokens))
                return true;

            // Reached only when the raw text matched no token; the expanded text is then compared
            // case-insensitively, e.g. raw "%FLAG%" expanding to "Yes" matches token "yes".
            string s = m_expanded_value.ToLowerInvariant();

            foreach (string tok in true_tokens)
                if (s == tok.ToLowerInvariant())
                    return true;

            return false;
        }

        public override bool
        GetBoolValue (string true_token)
        {
            return   base.GetBoolValue (true_token) ||
                   ( m_expanded_value.ToLowerInvariant() == true_token.ToLowerInvariant() );
        }
    }
}
