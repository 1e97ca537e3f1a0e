/*
 * Walks every SpecialFolder value, resolves its path, and enqueues a string variable entry and a
 * directory map entry for it into the user's database config queue, then does the same for a
 * SystemTemp folder under the Windows folder. Each name first passes through ResolveNameConflicts,
 * which remembers every name this instance has handed out, so a second call to Add on the same
 * instance would give every entry a numbered suffix. All variable entries share one group id, and
 * the grid view that is enqueued alongside them filters on that id. A failure for one folder is
 * logged and does not stop the others.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Diag.Database;
using Diag.Database.Models.DalreLin;

using Diag.Lib;
using Diag.Script;
using Seltabex.Database;

using static System.Environment;

namespace Diag.Collect.Products.Win.Msft.Os
{
    /// <summary>
    /// Records every special folder path, plus SystemTemp, as variable and directory map entries.
    /// </summary>
    internal class WinFolder : ForInitProductSdMaps
    {
        private const string Source = "ProdsWin.WinFolder";
        private const string GroupType = "WinFolder";
        /// <summary>
        /// Names already used by this instance; never cleared, so it keeps growing across Add
        /// calls.
        /// </summary>
        private readonly List<string> _names = new List<string>();

        /// <summary>
        /// Compared with the lowercased resolved name, so only an unsuffixed "UserProfile" matches;
        /// "UserProfile1" would not.
        /// </summary>
        internal const string UserProfileLowered = "userprofile";

        internal override void Add(UserData userData)
        {
            // Enum values that share a number come out twice with the same name, and empty paths
            // are still recorded.
            foreach (SpecialFolder folderTypeEnum in (SpecialFolder[])Enum.GetValues(typeof(SpecialFolder)))
            {
                // The try sits inside the loop so one failing value is logged and the rest are
                // still recorded.
                try
                {
                    string dir = GetFolderPath(folderTypeEnum);
                    string name = folderTypeEnum.ToString();

                    AddToSdMapAndSdVar(userData, name, dir);
                }
                catch (Exception exception)
                {
                    LogFile.Current.Write(exception);
                }
            }


            // Runs after the loop, so "SystemTemp" is checked against every folder name already
            // used.
            AddSpecialPaths(userData);
        }

        private void AddSpecialPaths(UserData userData)
        {
            // With a Windows folder of C:\Windows this records C:\Windows\SystemTemp; whether that
            // directory exists is not checked.
            AddToSdMapAndSdVar(userData, "SystemTemp", Path.Combine(GetFolderPath(SpecialFolder.Windows), "SystemTemp"));
        }



        private void AddToSdMapAndSdVar(UserData userData, string folderName, string path)
        {
            try
            {
                // The view is enqueued again for every folder, not only once.
                userData.DbConfig.Enqueue(SdVarView.AsSdView());

                // Makes the name unique within this instance so ids do not collide.
                string name = ResolveNameConflicts(folderName);

                // The id is built from the resolved name, so a suffixed duplicate gets its own id
                // instead of overwriting the first.
                SdVarCache sdVar = new SdVarCache
                {
                    Id = SdVar.CreateId(ProductName.ProductShortName.MsftOs, name),
                    ProductShortNameStr = ProductName.ProductShortName.MsftOs.ToString(),
                    Name = name,
                    Value = path,
                    ValueType = "String",
                    GroupType = SdVar.CreateId(ProductName.ProductShortName.MsftOs, GroupType),
                    Source = Source,
                };
                userData.DbConfig.Enqueue(sdVar);

                // Same name and path as the variable, stored as a Dir map entry.
                SdMapCache cache = new SdMapCache()
                {
                    Id = SdMap.CreateId(ProductName.ProductShortName.MsftOs, SdMap.Enums.MapType.Dir, name),
                    Name = name,
                    Value = path,
                    ProductShortNameStr = ProductName.ProductShortName.MsftOs.ToString(),
                    MapTypeStr = SdMap.Enums.MapType.Dir.ToString(),
                    Source = Source,
                };
                userData.DbConfig.Enqueue(cache);

                // The parent of the user profile folder is also recorded as "Users".
                if (name.ToLowerInvariant() == UserProfileLowered)
                {
                    // For C:\Users\Default the parent C:\Users is stored; "Users" gets only a
                    // variable, no map entry, and skips conflict resolution, so its id is fixed.
                    path = Path.GetDirectoryName(path);
                    string usersName = "Users";
                    SdVarCache sdUsers = new SdVarCache
                    {
                        Id = SdVar.CreateId(ProductName.ProductShortName.MsftOs, usersName),
                        ProductShortNameStr = ProductName.ProductShortName.MsftOs.ToString(),
                        Name = usersName,
                        Value = path,
                        ValueType = "String",
                        GroupType = SdVar.CreateId(ProductName.ProductShortName.MsftOs, GroupType),
                        Source = Source,
                    };
                    userData.DbConfig.Enqueue(sdUsers);
                }

            }
            catch (Exception exception)
            {
                LogFile.Current.Write(exception);
            }


        }


        /// <summary>
        /// Appends a counter to repeated names: "Desktop", then "Desktop1", "Desktop2". The list is
        /// not locked, so one instance must not be called from several threads.
        /// </summary>
        private string ResolveNameConflicts(string folder)
        {
            // With "Desktop" already in the list: count 0 tries "Desktop" (taken), count 1 tries
            // "Desktop1" (free), which is added and returned.
            int count = 0;
            string name;
            do
            {
                name = (count == 0) ? folder : $"{folder}{count}";
                count++;

            } while (_names.Find((p) => p.Equals(name)) != null);

            _names.Add(name);

            return name;
        }

        private ViewDbDataGrid SdVarView
        {
            get
            {
                // A new view is built on every read; its filter selects variables whose GroupType
                // equals this class's group id.
                ViewDbDataGrid view = new ViewDbDataGrid(@"Os\Variables\Folders")
                {
                    DbQuery = new DbRealmQuery(typeof(SdVar))
                    {
                        Columns = new List<DbColumn>
                        {
                            new DbColumn("Id"),
                            new DbColumn("Name"),
                            new DbColumn("Value"),
                        },
                        IsFiltered = true,
                        Where = $"GroupType == '{SdVar.CreateId(ProductName.ProductShortName.MsftOs, GroupType)}'",
                    }
                };

                return view;
            }
        }
    }
}
