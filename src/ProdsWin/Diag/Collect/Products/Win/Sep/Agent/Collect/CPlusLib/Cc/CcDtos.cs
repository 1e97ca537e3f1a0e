using System.Collections.Generic;
using Diag.Lib;

namespace Diag.Collect.Products.Win.Sep.Agent.Collect.CPlusLib.Cc
{
    /// <summary>
    /// Error may carry a message while IsError stays false (see CcValues.SetDtoErrorFromCcBase).
    /// </summary>
    public class CcDto
    {
        public bool IsError { get; set; }
        public string Error { get; set; }
    }

    public class CcNamesDto : CcDto
    {
        public List<string> Names { get; set; } = new List<string>();
    }

    /// <summary>
    /// One value in text form; StrType is the CcValueType name of the value.
    /// </summary>
    public class CcValueDto : CcDto
    {
        public string Name { get; set; }
        public string ValueStr { get; set; }
        public string StrType { get; set; }
        public int OrderedIndex { get; set; }
        public bool IsNotPresent { get; set; }

        public CcValueDto()
        {
        }

        public CcValueDto(CcData value)
        {
            ValueStr = value.ValueStr;
            StrType = value.Type.ToString();
        }

        public CcValueDto(CcNamedValue value, int orderedIndex = 0)
        {
            Name = value.Name;
            ValueStr = value.ValueStr;
            StrType = value.Type.ToString();
            OrderedIndex = orderedIndex;
        }
    }

    public class CcValuesDto : CcDto
    {
        public List<CcValueDto> CcValues { get; set; } = new List<CcValueDto>();

        /// <summary>
        /// False when no dword value has that name or its text is not a number.
        /// </summary>
        public bool TryDword(string name, out uint value)
        {
            var dto = Find(name, CcDtoHelper.CcValueType.Dword);
            if (dto != null && uint.TryParse(dto.ValueStr, out value))
                return true;
            value = 0;
            return false;
        }

        /// <summary>
        /// False when no string value has that name.
        /// </summary>
        public bool TryString(string name, out string value)
        {
            value = Find(name, CcDtoHelper.CcValueType.String)?.ValueStr;
            return value != null;
        }

        private CcValueDto Find(string name, CcDtoHelper.CcValueType type)
        {
            var typeStr = type.ToString();
            return CcValues?.Find(p => p.Name == name && p.StrType == typeStr);
        }
    }

    /// <summary>
    /// One node of the Cc tree. The Id is a hash of the lowercased path, so a node's parent id is
    /// found from the parent path alone, and ids stay plain while paths are stored encrypted.
    /// </summary>
    public class CcPathDto
    {
        public string Id { get; set; }
        public string ParentId { get; set; }
        public string Path { get; set; }
        public string Name { get; set; }
        public int OrderedIndex { get; set; }
        public List<CcValueDto> Values { get; } = new List<CcValueDto>();

        public CcPathDto(string parentId, string path, string name, int orderedIndex)
        {
            Id = CreateId(path);
            ParentId = parentId;
            Path = path;
            Name = name;
            OrderedIndex = orderedIndex;
        }

        public static string CreateId(string path) => (path ?? string.Empty).Sha256Id(isLower: true);
    }
}
