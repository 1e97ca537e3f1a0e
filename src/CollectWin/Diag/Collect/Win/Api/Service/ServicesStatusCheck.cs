/*
 * Describes one service to check and the settings used when rating it. The static lists hold the
 * Windows exit codes that count as success. Create builds one check with default settings per
 * name.
 */
using System.Collections.Generic;

namespace Diag.Collect.Win.Api.Service
{
	public class ServicesStatusCheck
    {
        public static List<int> Ok = new List<int>() { Os.ErrorCode.Codes.Win.ErrorSuccess };
        public static List<int> OkOrNeverRun = new List<int>() { Os.ErrorCode.Codes.Win.ErrorSuccess, 
                                                                 Os.ErrorCode.Codes.Win.ErrorServiceNeverStarted };

        public string ServiceName { get; set; }
        public bool IsInstallationOptional { get; set; }
        /// <summary>
        /// Every check starts out holding the same static Ok list, so adding to it through one
        /// check changes it for all of them.
        /// </summary>
        public List<int> AcceptableErrorCodes { get; set; } = Ok;
        /// <summary>
        /// ServicesStatus reads this only when the service's start mode is Disabled; left true, a
        /// disabled service that is not running is ErrorHigh.
        /// </summary>
        public bool IsErrorIfNotRunning { get; set; } = true;
        public string File { get; set; }
        public string FileVersion { get; set; }

        public ServicesStatusCheck( string serviceName )
        {
            ServiceName = serviceName;
        }

        public static List<ServicesStatusCheck> Create( List<string> svcNames )
        {
            var checks = new List<ServicesStatusCheck>();

            foreach( var svcName in svcNames )
            {
                checks.Add( new ServicesStatusCheck( svcName ) );
            }

            return checks;
        }
    }
}
