/*
 * Gathers one info object's Wss view, directories, executable file and known short name into map
 * id items, then writes them in a single call under the given source.
 */
using System.Collections.Generic;
using System.Text.Json;
using Diag.Database;
using Diag.Database.Models;
using Diag.Database.Models.Network;
using Diag.Database.Models.DalreLin;
using Diag.Lib;
using System;
using DatabaseSystem = Diag.Database.IDatabaseSystem;
using MapIdsWssInfo = Diag.Reports.Wss.MapIdsWssInfo;

namespace Diag.Collect.Products.Win.Wss
{
    /// <summary>
    /// Writes Wss map ids for one source, skipping empty values so existing entries are not
    /// replaced with blanks.
    /// </summary>
    internal class WssLib
    {
        public static void Add(IDbConfig dbConfig, MapIdsWssInfo mapIdsWssInfo, string source)
        {
            List<MapIdItem> items = new List<MapIdItem>();

            // Each value maps to a fixed key; for example, with only BaseView and ProgramFiles
            // set, the list holds Wss.View.BaseView and Wss.Dir.ProgramFiles.
            if(!mapIdsWssInfo.BaseView.IsNullOrEmpty())      
                items.Add(new MapIdItem("Wss.View.BaseView", mapIdsWssInfo.BaseView));
            if(!mapIdsWssInfo.ProgramData.IsNullOrEmpty())
                items.Add(new MapIdItem("Wss.Dir.ProgramData", mapIdsWssInfo.ProgramData));
            if(!mapIdsWssInfo.ProgramFiles.IsNullOrEmpty())
                items.Add(new MapIdItem("Wss.Dir.ProgramFiles", mapIdsWssInfo.ProgramFiles));
            if (!mapIdsWssInfo.WssadExeFile.IsNullOrEmpty())
                items.Add(new MapIdItem("Wss.File.WssadExe", mapIdsWssInfo.WssadExeFile));
            // Unknown short name is treated as absent.
            if(mapIdsWssInfo.ProductShortName != ProductName.ProductShortName.Unknown)
                items.Add(new MapIdItem("Wss.Info.ShortName", mapIdsWssInfo.ProductShortName.ToString()));


            // When every value is skipped and the short name is Unknown, an empty list is still
            // passed on for this source.
            MapIdItem.Add(dbConfig, source, items);
        }
    }
}
