/*
 * Works with store room areas kept as a tree encoded in LevelCode, where each level adds three
 * characters to its parent's code. SetLevelCode derives the depth from the code length, and
 * GetParentCode drops the last segment. GetParent looks up the area with that shorter code in a
 * given list, and GetFullName climbs through GetParent to build a slash-separated path.
 */
using SparePart.Core;
using System.Collections.Generic;
using System.Linq;

namespace Jalrinix.SparePart.SparePart;

/// <summary>
/// 库区相关扩展
/// </summary>
public static class StoreRoomAreaExtensions
{
    public static void SetLevelCode(this StoreRoomArea entity, string code, int codeLength = 3)
    {
        entity.LevelCode = code;
        // Uses integer division: a 9-character code with segment length 3 gives level 3. A length
        // that is not a multiple of the segment length is rounded down.
        entity.Level = code.Length / codeLength;
    }

    /// <summary>
    /// 截取父级LevelCode
    /// </summary>
    /// <param name="code"></param>
    /// <param name="levelLength">Level长度</param>
    /// <returns></returns>
    public static string GetParentCode(this string code, int levelLength = 3)
    {
        // With "001002" and the default length this returns "001"; a code shorter than levelLength
        // makes Substring throw.
        return code.Substring(0, code.Length - levelLength);
    }

    /// <summary>
    /// 线性查找拼接
    /// </summary>
    /// <param name="entity"></param>
    /// <param name="list"></param>
    /// <param name="name"></param>
    /// <returns></returns>
    public static string GetFullName(this StoreRoomArea entity, List<StoreRoomArea> list, string name = null)
    {
        name ??= entity.AreaName;
        // A top-level area (code length 3 or less) returns only its own name. The segment length 3
        // is fixed here and does not follow any parameter.
        if (entity.LevelCode.Length / 3 <= 1)
        {
            return name;
        }

        var parent = entity.GetParent(list);
        // 父级查不到
        if (parent == null)
        {
            return name;
        }

        // For A "001", B "001002" and C "001002003", a call on C gives "B/C". The recursion on B
        // then prefixes A and returns "A/B/C".
        name = $"{parent.AreaName}/{name}";

        // 最后一级是父级
        if (parent.LevelCode.Length / 3 <= 1)
        {
            return name;
        }

        return parent.GetFullName(list, name);
    }

    /// <summary>
    /// 获取父级实体
    /// </summary>
    /// <param name="entity"></param>
    /// <param name="list"></param>
    /// <returns></returns>
    public static StoreRoomArea GetParent(this StoreRoomArea entity, List<StoreRoomArea> list)
    {
        var parentCode = StoreRoomAreaExtensions.GetParentCode(entity.LevelCode);
        // Matches on LevelCode alone, across every room in the list. The first match in list order
        // wins, and the result is null when none matches.
        return list.FirstOrDefault(x => x.LevelCode == parentCode);
    }
}
