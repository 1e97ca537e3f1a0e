/*
 * Carries the reproduce step's timer options and logging products across a reboot. Write saves the
 * user's encryption key and then serializes the instance as JSON into a fixed file in the reboot
 * state directory. Read deserializes that same file after the restart. Both methods build the path
 * from the same directory and file name, so the writer and reader must be given the same reboot
 * state directory.
 */
using System.Collections.Generic;
using System.IO;
using System.Text.Json.Serialization;
using Diag.Collect.LogProd;
using Diag.Database;
using Diag.Lib;

namespace Diag.Collect.Win.Ui.Wizards.Scan.Reproduce;

[JsonDerivedType(typeof(RebootData), typeDiscriminator: "Diag.Collect.Win.Ui.Wizards.Scan.Reproduce.RebootData")]
public class RebootData {
    private const string RebootDataFile = "ProdLogging.json";
    public TimerOptions TimerOptions { get; set; }
    public List<LogProduct> LogProducts { get; set; }

    /// <summary>
    /// The parameterless constructor lets the JSON deserializer create an empty instance and fill
    /// both properties through their setters.
    /// </summary>
    public RebootData() { }

    public RebootData(TimerOptions timerOptions, List<LogProduct> logProducts) {
        TimerOptions = timerOptions;
        LogProducts = logProducts;
    }

    /// <summary>
    /// File.CreateText replaces any earlier file at this path, so only the latest state is kept.
    /// </summary>
    public void Write(UserData userData) {
        // Save the encryption key to the reboot state directory
        userData.EncryptionKey.Save(userData.PrivateTemp.RebootStateDir);

        // Write file <rebootStateDir>/ProdLogging.json
        string rebootFile = Path.Combine(userData.PrivateTemp.RebootStateDir, RebootDataFile);
        string jsonString = Json.ToJsonString(this);
        using (var sw = File.CreateText(rebootFile)) {
            sw.Write(jsonString);
        }
    }

    /// <summary>
    /// If the file is missing, File.OpenText throws, and the exception reaches the caller.
    /// </summary>
    public static RebootData Read(UserData userData) {
        string rebootFile = Path.Combine(userData.PrivateTemp.RebootStateDir, RebootDataFile);
        LogFile.Current.Write("Read json file: " + rebootFile);
        using (var sr = File.OpenText(rebootFile)) {
            return Json.FromJsonString<RebootData>(sr.ReadToEnd(), Json.SystemTextJsonVersion);
        }
    }
}
