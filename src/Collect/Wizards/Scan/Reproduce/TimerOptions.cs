/*
 * Holds the timer choices for the reproduce step as reactive properties, so bound controls update
 * when a value changes. The data-member markings let the same values be serialized into the reboot
 * file. A new instance selects the timer mode with 10 as its value, and ToString lists all four
 * values, one per line.
 */
using System;
using System.Runtime.Serialization;
using System.Text;
using System.Text.Json.Serialization;
using ReactiveUI;
using ReactiveUI.Fody.Helpers;

namespace Diag.Collect.Win.Ui.Wizards.Scan.Reproduce;

[DataContract]
[JsonDerivedType(typeof(TimerOptions), typeDiscriminator: "Diag.Collect.Win.Ui.Wizards.Scan.Reproduce.TimerOptions")]
public class TimerOptions : ReactiveObject {
    [DataMember]
    [Reactive]
    public bool IsVisible { get; set; }

    [DataMember]
    [Reactive]
    public bool IsUntilCanceled { get; set; }

    [DataMember]
    [Reactive]
    public bool IsUntilTimer { get; set; }

    [DataMember]
    [Reactive]
    public int UntilTimer { get; set; }

    /// <summary>
    /// Each value is written as a "Name: value" pair, with a new line between pairs.
    /// </summary>
    public override string ToString() {
        var sb = new StringBuilder();
        sb.AppendDelimited($"IsVisible: {IsVisible}", Environment.NewLine);
        sb.AppendDelimited($"IsUntilCanceled: {IsUntilCanceled}", Environment.NewLine);
        sb.AppendDelimited($"IsUntilTimer: {IsUntilTimer}", Environment.NewLine);
        sb.AppendDelimited($"UntilTimer: {UntilTimer}", Environment.NewLine);
        return sb.ToString();
    }

    /// <summary>
    /// Only IsUntilTimer is set here, so IsUntilCanceled starts false and IsVisible stays false
    /// until ScanOptionsVm sets it.
    /// </summary>
    public TimerOptions() {
        IsUntilTimer = true;
        UntilTimer = 10;
    }
}
