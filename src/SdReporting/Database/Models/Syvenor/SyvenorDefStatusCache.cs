/*
 * Gathers one definition's check results, its allowed-definition limit and its error and note
 * messages in memory. Create then copies all of these into a new SyvenorDefStatus for storage.
 */
using Realms;
using System.Collections.Generic;

namespace Diag.Database.Models.Syvenor
{
  /// <summary>
  /// memory cache
  /// </summary>
  public sealed class SyvenorDefStatusCache : IRealmObjectCache
  {
    public string SyvenorDefId { get; set; } = null;
    public string DefName { get; set; } = null;
    public string DirName { get; set; } = null;
    public string DefType { get; set; } = null;
    public string ProductShortNameStr { get; set; } = null;
    public bool IsSyvenorDefOk { get; set; } = false;
    public bool IsDirPresent { get; set; } = false;
    public bool IsDefTypeCorrect { get; set; } = false;
    public bool IsAllProductsUsingDef { get; set; } = false;
    public bool IsMatchedUsages { get; set; } = false;
    public bool IsGrdHashesCorrect { get; set; } = false;
    public bool IsRequiredFilesPresent { get; set; } = false;
    /// <summary>
    /// It has no initializer, so it stays zero unless a caller sets it.
    /// </summary>
    public int MaxDefsAllowed { get; set; }

    /// <summary>
    /// These lists are getter-only and created empty, so they are never null. Callers add messages
    /// to them rather than replacing them.
    /// </summary>
    public IList<string> Errors { get; } = new List<string>();
    public IList<string> Notes { get; } = new List<string>();

    public RealmObject Create()
    {
      SyvenorDefStatus o = new SyvenorDefStatus()
      {
        SyvenorDefId = SyvenorDefId,
        DefName = DefName,
        DirName = DirName,
        DefType = DefType,
        ProductShortNameStr = ProductShortNameStr,
        IsSyvenorDefOk = IsSyvenorDefOk,
        IsDirPresent = IsDirPresent,
        IsDefTypeCorrect = IsDefTypeCorrect,
        IsAllProductsUsingDef = IsAllProductsUsingDef,
        IsMatchedUsages = IsMatchedUsages,
        IsGrdHashesCorrect = IsGrdHashesCorrect,
        IsRequiredFilesPresent = IsRequiredFilesPresent,
        MaxDefsAllowed = MaxDefsAllowed
      };
      // Messages are appended one at a time, in list order. Empty lists add nothing, and the
      // cache's own lists are left unchanged.
      foreach (var s in Errors)
        o.Errors.Add(s);
      foreach (var s in Notes)
        o.Notes.Add(s);

      return o;
    }

  }

}
