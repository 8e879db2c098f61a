using System;

namespace TorleNix.HttpUserAgentParser;

internal static class UserAgentRuleIndex
{
    // The lowest index whose bit is set in the mask and whose key occurs in the text; -1 when none.
    public static int FindKey(ReadOnlySpan<char> text, string[] keys, UInt128 mask)
    {
        for (var i = 0; i < keys.Length && i < 128; i++)
            if ((mask >> i & 1u) != 0u && text.Contains(keys[i].AsSpan(), StringComparison.OrdinalIgnoreCase))
                return i;
        return -1;
    }
}
