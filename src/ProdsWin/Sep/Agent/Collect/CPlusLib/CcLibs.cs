/*
 * Turns reads from the Cc wrappers into DTOs: the subkey names at a path, one typed value, or all
 * values. Failures copy the wrapper's Error text, and IsError is set only for actual errors. A
 * missing single value is reported as IsNotPresent instead. SepLib is the static entry point and
 * forwards to CcNames, CcValues and AllCcPaths.
 */
using System;
using Diag.Lib;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib
{
  internal static class CcNames
  {
    /// <summary>
    /// Names are returned only when TryGet succeeds and no actual error is flagged; otherwise the
    /// DTO carries the wrapper's Error.
    /// </summary>
    public static Cc.CcNamesDto GetCcNames(string path)
    {
      var dto = new Cc.CcNamesDto();

      var ccSettings = new Cc.CcSettings(path);

      if (ccSettings.TryGet() == false)
      {
        CcValues.SetDtoErrorFromCcBase(dto, ccSettings);
        return dto;
      }

      // A successful TryGet is still rejected when IsActualError is set.
      if (ccSettings.IsActualError)
      {
        CcValues.SetDtoErrorFromCcBase(dto, ccSettings);
        return dto;
      }

      dto.Names = ccSettings.Names;
      return dto;
    }
  }

  internal static class CcValues
  {
    /// <summary>
    /// With isUseCurrentPath the value is read under the first subkey of path instead of path
    /// itself; if there is no subkey, an error DTO is returned.
    /// </summary>
    public static Cc.CcValueDto GetCcValue(string path, string name, Cc.CcDtoHelper.CcValueType ccValueType, bool isUseCurrentPath)
    {
      var currentPath = isUseCurrentPath ? GetCurrentPath(path) : path;

      if(currentPath.IsNullOrEmpty())
        return new Cc.CcValueDto
        {
          IsError = true,
          Error = $"GetCurrentPath returned NULL"
        };

      switch (ccValueType)
      {
        case Cc.CcDtoHelper.CcValueType.Dword:
          using (var ccDword = new Cc.CcValue<Cc.CcDword>(currentPath, name))
          {
            // A failure without IsActualError means the value is absent, so it is reported as
            // IsNotPresent rather than as an error.
            return ccDword.TryGet()
              ? new Cc.CcValueDto(ccDword.Value)
              : ( ccDword.IsActualError == false
                ? new Cc.CcValueDto {IsNotPresent = true}
                : new Cc.CcValueDto {IsError = true, Error = ccDword.Error} );
          }

        case Cc.CcDtoHelper.CcValueType.FileTime:
          using (var ccFileTime = new Cc.CcValue<Cc.CcFileTime>(currentPath, name))
          {
            return ccFileTime.TryGet()
              ? new Cc.CcValueDto(ccFileTime.Value)
              : (ccFileTime.IsActualError == false
                ? new Cc.CcValueDto { IsNotPresent = true }
                : new Cc.CcValueDto{ IsError = true, Error = ccFileTime.Error });
          }

        case Cc.CcDtoHelper.CcValueType.String:
          using (var ccString = new Cc.CcValue<Cc.CcString>(currentPath, name))
          {
            return ccString.TryGet()
              ? new Cc.CcValueDto(ccString.Value)
              : (ccString.IsActualError == false
                ? new Cc.CcValueDto { IsNotPresent = true }
                : new Cc.CcValueDto{ IsError = true, Error = ccString.Error });
          }

        // Any other value type returns null, so callers must handle a null DTO.
        default:
          return null;
      }
    }

    public static Cc.CcValuesDto GetCcValues(string path)
    {
      var dto = new Cc.CcValuesDto();

      using (var ccValues = new Cc.CcValues(path))
      {
        if (ccValues.TryGet() == false)
        {
          SetDtoErrorFromCcBase(dto, ccValues);
          return dto;
        }

        // The list is assigned only on success; the failure branch above never sets it.
        dto.CcValues = new System.Collections.Generic.List<Cc.CcValueDto>();
        foreach (var value in ccValues.Values)
        {
          dto.CcValues.Add(new Cc.CcValueDto(value));
        }

        return dto;
      }
    }

    /// <summary>
    /// Lists the subkeys of path and appends the first one in list order, e.g. "A" with names
    /// ["X","Y"] gives "A\X". Returns null when the read fails or there are no names.
    /// </summary>
    private static string GetCurrentPath(string path)
    {
      var ccSettings = new Cc.CcSettings(path);

      if (ccSettings.TryGet() == false)
        return null;

      if (ccSettings.Names.Count <= 0)
        return null;

      return path + @"\" + ccSettings.Names[0];
    }

    /// <summary>
    /// Error is always copied, but IsError is only ever set, never cleared, and only for actual
    /// errors.
    /// </summary>
    internal static void SetDtoErrorFromCcBase(Cc.CcDto dto, Cc.CcBase ccBase)
    {
      dto.Error = ccBase.Error;
      if (ccBase.IsActualError)
        dto.IsError = true;
    }
  }

  /// <summary>
  /// Static entry points that forward to CcValues, CcNames and AllCcPaths.
  /// </summary>
  internal class SepLib
  {
    public static System.Collections.Generic.IEnumerable<Cc.CcPathDto> GetAllCcPaths()
    {
      // Re-yields lazily, so no path is read until the caller iterates.
      foreach (var ccPathDto in AllCcPaths.GetAllCcPaths())
      {
        yield return ccPathDto;
      }
    }

    public static Cc.CcValueDto GetCcValue(string path, string name, Cc.CcDtoHelper.CcValueType ccValueType, bool isUseCurrentPath) 
      => CcValues.GetCcValue(path, name, ccValueType, isUseCurrentPath);

    public static Cc.CcValuesDto GetCcValues(string path) => CcValues.GetCcValues(path);


    public static Cc.CcNamesDto GetCcNames(string path) => CcNames.GetCcNames(path);
  }
}
