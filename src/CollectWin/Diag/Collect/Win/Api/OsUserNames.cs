using System;
using System.Linq;
using System.Text;
using System.Runtime.InteropServices;
using Diag.Database.Models.DalreLin;
using static Diag.Database.Models.DalreLin.SdCmdLog.Enums;
using Diag.Script;
using Diag.Lib;
using Diag.Database;

namespace Diag.Collect.Win.Api
{
    /// <summary>
    /// Writes the computer's directory name in every format listed below as one string entry each,
    /// grouped under a shared "Username" group id.
    /// </summary>
    public class OsUserNames : DbWriteCmd
    {
        //https://msdn.microsoft.com/en-us/library/windows/desktop/ms724301(v=vs.85).aspx
        private enum UserNameFormats
        {
            /// <summary>
            /// The gaps (4, 5, 11) are skipped on purpose: Enum.GetValues only walks the listed
            /// members, so adding a value here adds a stored entry.
            /// </summary>
            NameFullyQualifiedDN = 1,
            NameSamCompatible,
            NameDisplay,
            NameUniqueId = 6,
            NameCanonical,
            NameUserPrincipal,
            NameCanonicalEx,
            NameServicePrincipal,
            NameDnsDomain = 12
        }

        [DllImport("secur32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool GetComputerObjectName([In] Int32 NameFormat, [Out] StringBuilder lpNameBuffer, [In, Out] ref int lpnSize);

        [DllImport("secur32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern bool GetUserNameEx([In] Int32 NameFormat, [Out] StringBuilder lpNameBuffer, [In, Out] ref int lpnSize);
        //https://stackoverflow.com/questions/21766954/how-to-get-computer-fully-qualified-domain-name-in-c

        public override string NameSpace => new ObjectName().Namespace;

        protected override string InitialTitle => "Collecting User Names";

        /// <summary>
        /// Cancellation is reported as a cancelled result rather than an error; any other exception
        /// is logged and turned into an error result instead of propagating.
        /// </summary>
        protected override CmdResult OnExecute(UserData userData, Message message)
        {
            try
            {
                Status status = Capture(message);
                return new CmdResult(status, null);
            }
            catch (OperationCanceledException) { return CmdResult.Canceled(); }
            catch (Exception e)
            {
                e.LogDatabase(this, new ObjectName(), LogType.Exception);
                return CmdResult.ErrorExceptionReported(e.Message);
            }
        }

        private Status Capture(Message message)
        {
            // One entry per format even when the call fails, so the store always holds the full
            // set of names, some with an empty value.
            foreach (UserNameFormats format in Enum.GetValues(typeof(UserNameFormats)))
            {
                // Checked before each native call so a cancel takes effect between formats and
                // surfaces as OperationCanceledException.
                message.CheckCancellation();
                //https://msdn.microsoft.com/en-us/library/windows/desktop/ms724301(v=vs.85).aspx

                //NameFullyQualifiedDN: in Format:  LDAP:DC=DomainName,DC=LocalName (username and computername)
                //NameSamCompatible (default format from command.exe): Format:  DomainNameOrComputerName\UserNameOrComputeName$
                //NameDisplay - Display in control panel > users
                //NameUniqueId - The unique identifier or SID of the object.
                //NameCanonical - The complete canonical name of the object.
                //NameUserPrincipal - An email-style name for the object.
                //NameCanonicalEx - The complete canonical name for the object.This is similar to NameCanonical, except that the rightmost forward slash (/) separator is replaced with a newline (\n) character.
                //NameServicePrincipal - The generalized service principal name(SPN) of the object.Format: Username(Username followed by a $  for computer)
                //NameDnsDomain - The DNS domain name which is the DNS representation of the name of the object's domain.  DomainName.LocalName

                string nameString = GetComputerObjectName((int)format);

                // The id is built from the product name plus the format name, so each format
                // overwrites its own entry on a repeat run rather than adding a new one.
                SdVarCache data = new SdVarCache()
                {
                    Id = SdVar.CreateId(ProductName.ProductShortName.DalreLin, format.ToString()),
                    ProductShortNameStr = ProductName.ProductShortName.DalreLin.ToString(),
                    Name = format.ToString(),
                    Value = nameString,
                    ValueType = "String",
                    GroupType = SdVar.CreateId(ProductName.ProductShortName.DalreLin, "Username"),
                    Source = NameSpace
                };
                Enqueue(data, message);
            }
            return Status.Success;
        }

        /// <summary>
        /// Returns an empty string on any failure, including a name longer than the buffer, or a
        /// machine not joined to a domain for the directory formats.
        /// </summary>
        private static string GetComputerObjectName(int Format)
        {
            StringBuilder sb = new StringBuilder(1024);
            // Passed by reference: the native call reads it as the buffer size and writes back the
            // length used or required.
            int capacity = sb.Capacity;

            if (!GetComputerObjectName(Format, sb, ref capacity))
                return string.Empty;

            return sb.ToString();
        }

        /// <summary>
        /// Same pattern as the computer variant but for the calling user; not called by Capture.
        /// </summary>
        private static string GetUserName(int Format)
        {
            StringBuilder sb = new StringBuilder(1024);
            int capacity = sb.Capacity;

            if (!GetUserNameEx(Format, sb, ref capacity))
                return string.Empty;

            return sb.ToString();
        }
    }
}
