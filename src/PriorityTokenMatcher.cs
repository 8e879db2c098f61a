using System;

namespace TorleNix.HttpUserAgentParser;

internal sealed class PriorityTokenMatcher<TDetector>
{
    private readonly string[] _tokens;

    // starts names the indices that Find is called with; the plain scan in Find needs nothing from it.
    public PriorityTokenMatcher(string[] tokens, int[]? starts) => _tokens = tokens;

    public int Find(ReadOnlySpan<char> text, int start)
    {
        for (var i = start; i < _tokens.Length; i++)
            if (text.Contains(_tokens[i].AsSpan(), StringComparison.OrdinalIgnoreCase))
                return i;
        return -1;
    }

    public bool ContainsAny(ReadOnlySpan<char> text) => Find(text, 0) >= 0;
}
