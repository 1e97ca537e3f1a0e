/*
 * Builds directory nodes for the explorer tree from FsDir rows read through an IDbReader.
 * FillTopLevel lists rows with an empty ParentId, and FillChildItems lists rows whose ParentId
 * equals this node's Id. Both sort by name and wrap a frozen copy of each row. A DummyChild is
 * added to a child when the database holds any row beneath it. Selecting a node turns its FsDir
 * into a DirExpTreeDetail.
 */
using System;
using System.Data;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using Diag.Database;
using Diag.Database.Models.FileSystem;
using Realms;

namespace Diag.Ui.CustomControls
{
    public class DirExpTreeItem : ExpTreeItem
    {
        private FsDir _fsDir;

        public override string Path => _fsDir.Path;

        public DirExpTreeItem(FsDir fsDir)
        {
            Object? id = fsDir.Id;
            string? path = fsDir.Path;
            _fsDir = fsDir;
            Name = _fsDir.Name;
        }

        public override ExpTreeItem FillChildItems(IDbReader dbReader, UserData userData)
        {
            if (IsItemsSet)
            {
                return this;
            }

            Items.Clear();
            // A null Id searches for an empty ParentId, so a node built without an Id, such as the
            // Computer root, refills with the same rows FillTopLevel lists.
            string? search = (_fsDir.Id == null) ? String.Empty : _fsDir.Id;

        foreach (FsDir dir in dbReader.All<FsDir>().Filter("ParentId == $0", search).OrderBy(p => p.Name))
            {
                DirExpTreeItem viewExpLineItem = new DirExpTreeItem(dir.Freeze());
                // This costs one extra query per child; the DummyChild only marks the node so the
                // view can show an expander before its real children are loaded.
                if (dbReader.All<FsDir>().Any(p => p.ParentId == dir.Id))
                {
                    viewExpLineItem.Items.Add(new DummyChild());
                }

                Items.Add(viewExpLineItem);
            }

            IsItemsSet = true;
            return this;
        }

        public override ExpTreeItem FillTopLevel(IDbReader dbReader, UserData userData)
        {
            if (IsItemsSet)
            {
                return this;
            }

            Items.Clear();

            foreach (FsDir dir in dbReader.All<FsDir>().Filter($"ParentId == '{String.Empty}'").OrderBy(p => p.Name))
            {
                DirExpTreeItem viewExpLineItem = new DirExpTreeItem(dir.Freeze());
                if (dbReader.All<FsDir>().Any(p => p.ParentId == dir.Id))
                {
                    viewExpLineItem.Items.Add(new DummyChild());
                }

                Items.Add(viewExpLineItem);
            }

            return this;
        }

        public override ExpTreeDetail CreateDetails(UserData userData)
        {
            return new DirExpTreeDetail(userData, _fsDir);
        }
    }
}
