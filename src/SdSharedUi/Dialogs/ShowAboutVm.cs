/*
 * Builds the About dialog's text once, in the constructor. Its plain properties raise no change
 * notifications, so values must be final before the view binds them. The name/value list starts
 * empty and gains up to two rows from the current user data.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;

namespace Diag.Ui.Dialogs
{
    public class ShowAboutVm : ViewModel
    {
        public string Title { get; set; }
        public string Version { get; set; }
        public string Copyright1 { get; set; }
        public string Copyright2 { get; set; }
        public List<Ui.Lib.UiNameValue> NameValues { get; set; }
        public ShowAboutVm()
        {
            Copyright1 = $"Copyright(c) {DateTime.Today.Year} Minetia. All rights reserved.";
            Copyright2 = "The term \"Minetia\" refers to Minetia Inc. and / or its subsidiaries.";
            Title = Properties.Current.ToolNameNoVersion + " v3.0";
            // GetEntryAssembly can return null, so the null-conditional leaves Version null
            // instead of throwing there.
            Version = System.Reflection.Assembly.GetEntryAssembly()?.GetName().Version.ToString();
            NameValues = new List<Ui.Lib.UiNameValue>();

            if (Properties.Current.UserData == null)
                return;

            if (Properties.Current.UserData.DbFile != null && !Properties.Current.UserData.DbFile.DbFilename.IsNullOrEmpty())
                NameValues.Add(new Ui.Lib.UiNameValue("Database File", Properties.Current.UserData.DbFile.DbFilename));

            // Only archive sources qualify, compared case-insensitively: "run.SDBZ" is listed,
            // "run.zip" is not.
            if (!Properties.Current.UserData.Source.IsNullOrEmpty() && Path.GetExtension(Properties.Current.UserData.Source).ToLowerInvariant() == ".sdbz")
                NameValues.Add(new Ui.Lib.UiNameValue("Archive File", Properties.Current.UserData.Source));
        }
    }
}
