/*
 * Edits a product's log4j2.xml to switch two named loggers between debug and info. Create sets the
 * folder from the user's path map, and OnLogRun picks Enable or Disable from the stage flags. Both
 * of those read the file, call ChangeLogging to rewrite the XML text, and call WriteFile to store
 * it. Status and the change note go back through cmdStatus and sdLogCmd, and a failure is logged
 * and reported as an error rather than thrown.
 */
using System.IO;
using System.Text;
using System.Xml;
using System.Xml.Linq;
using Diag.Collect.LogProd;
using Diag.Collect.Win.LogCmds;
using static Diag.Database.Models.DalreLin.SdLogCmd;
using Diag.Lib;

namespace Diag.Collect.Products.Win.Pe.Console.LogUi
{
    [SdJsonDerivedType(typeof(SpeConsoleLogFile), "Diag.Collect.Products.Win.Pe.Console.LogUi.SpeConsoleLogFile", typeof(ILogCmd))]
    public class SpeConsoleLogFile : LogCmdWin, IHasSdJsonDerivedType
    {
        private const string Log4j2Xml = "log4j2.xml";
        public override string LogCmdName => "SpeConsoleLogFile";
        /// <summary>
        /// Folder that holds log4j2.xml. OnLogRun joins it with the file name, so it must be set
        /// before a run, and Create sets it.
        /// </summary>
        public string Dir { get; set; }

        public SpeConsoleLogFile()
        {
        }

        public SpeConsoleLogFile(Enums.StageType stage, string purpose) : base(stage, purpose)
        {
        }

        public static SpeConsoleLogFile Create(Enums.StageType stage, string purpose, UserData userData)
        {
            // The folder is the value mapped to SpeServer.Dir.Base plus a RestAPI subfolder, so a
            // base of C:\App gives C:\App\RestAPI.
            string dir = Path.Combine(userData.SdMaps.Find("SpeServer.Dir.Base"), "RestAPI");

            var newSpeConsoleLogFile = new SpeConsoleLogFile(stage, purpose)
            {
                Dir = dir
            };
            return newSpeConsoleLogFile;
        }
        
        protected override void OnLogRun(LogCmdStatus cmdStatus, Database.Models.DalreLin.SdLogCmdCache sdLogCmd)
        {
            string file = Path.Combine(Dir, Log4j2Xml);
            // Any stage that carries the Enable flag sets the level to debug, and every other
            // stage, Disable included, sets it to info.
            if(cmdStatus.Stage.HasFlag(Enums.StageType.Enable))
                Enable(cmdStatus, sdLogCmd, file);
            else
                Disable(cmdStatus, sdLogCmd, file);
        }

        private void Enable(LogCmdStatus cmdStatus, Database.Models.DalreLin.SdLogCmdCache sdLogCmd, string file)
        {
            try
            {
                // The note is set before the read so that, if the read or write fails, the record
                // still names the file being edited; on success the final message replaces it.
                sdLogCmd.Change = $"Editing file to enable logging: {file}";
                string xmlStr = File.ReadAllText(file);
                string newXmlStr = ChangeLogging(xmlStr, "debug");
                WriteFile(file, newXmlStr);                
                sdLogCmd.Change =
                    $"Product logging has been enabled by setting com.alvovio.spe and spe.authentication levels to 'debug' in file: {file}";
                cmdStatus.Status = Enums.StatusType.Pass;
            }
            catch (System.Exception e)
            {
                LogFile.Current.Write(e);
                // Errors stay inside the command: the exception is logged and its message is
                // copied to the status, so callers see Error instead of an exception.
                cmdStatus.Status = Enums.StatusType.Error;
                cmdStatus.Error = e.Message;
            }
        }

        private void Disable(LogCmdStatus cmdStatus, Database.Models.DalreLin.SdLogCmdCache sdLogCmd, string file)
        {
            try
            {
                sdLogCmd.Change = $"Editing file to disable logging: {file}";
                string xmlStr = File.ReadAllText(file);
                string newXmlStr = ChangeLogging(xmlStr, "info");
                WriteFile(file, newXmlStr);                
                sdLogCmd.Change =
                    $"Product logging has been disabled by setting com.alvovio.spe and spe.authentication levels to 'info' in file: {file}";
                cmdStatus.Status = Enums.StatusType.Pass;
            }
            catch (System.Exception e)
            {
                LogFile.Current.Write(e);
                cmdStatus.Status = Enums.StatusType.Error;
                cmdStatus.Error = e.Message;
            }
        }

        /// <summary>
        /// Only Logger elements named com.alvovio.spe or spe.authentication change. A Logger
        /// missing the name or level attribute throws, and a document that fails to parse makes the
        /// loop throw.
        /// </summary>
        private string ChangeLogging(string xmlStr, string level)
        {
            var xmlDoc = XmlDoc.CreateXmlDocument(xmlStr);
            var nodes = xmlDoc?.GetElementsByTagName("Logger");
            foreach (XmlNode xmlNode in nodes)
            {
                string spe = xmlNode.Attributes["name"].Value;
                if (spe == "com.alvovio.spe" || spe == "spe.authentication")
                {
                    xmlNode.Attributes["level"].Value = level;
                }
            }

            // Parsing the edited document into an XDocument makes ToString emit indented XML.
            // XDocument.ToString leaves out the declaration, so the next lines add a UTF-8
            // declaration in front.
            XDocument xDocument = XDocument.Parse(xmlDoc.OuterXml);
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(@"<?xml version=""1.0"" encoding=""UTF-8"" ?>");
            sb.AppendLine(xDocument.ToString());
            return sb.ToString();
        }

        private void WriteFile(string file, string contents)
        {
            // Attributes are reset to Normal so WriteAllText can overwrite a read-only file, and
            // the file is set back to ReadOnly afterwards; any other attribute it had, such as
            // Hidden, is not restored.
            File.SetAttributes(file, FileAttributes.Normal);
            File.WriteAllText(file, contents);
            File.SetAttributes(file, FileAttributes.ReadOnly);
        }
    }
}
