/*
 * Holds an ordered list of bot key and display-name pairs and returns the name of the
 * highest-priority key found in a user agent. MatchFirst tests only the first entry against the
 * raw text. MatchAfterFirst searches the decoded text, through a candidate mask or the anchor
 * pre-check and then the priority matcher. Keys containing '+' that appear in the raw text win
 * when they rank earlier than that result. The constructor builds all of this once.
 */
#pragma warning disable CS1591
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;

namespace TorleNix.HttpUserAgentParser;

internal sealed class HttpUserAgentRobotSet
{
    private readonly (string Key, string Name) _first;
    private readonly int _decodedStart;
    private readonly int[] _literalPlusRules;
    public object CacheGeneration { get; } = new();

    public HttpUserAgentRobotSet((string Key, string Name)[] robots)
    {
        ReadOnlyEntries = new ReadOnlyCollection<(string Key, string Name)>(robots.ToArray());
        Keys = Array.ConvertAll(robots, static robot => robot.Key);
        _first = robots.FirstOrDefault();
        // The decoded search starts at index 1 when the first key has no space or the list is
        // empty; otherwise it starts at 0.
        _decodedStart = _first.Key?.Contains(' ') != true ? 1 : 0;
        // Index 0 is left out; these keys are tested against the original text in MatchAfterFirst.
        _literalPlusRules = [.. Enumerable.Range(0, robots.Length).Skip(1).Where(i => robots[i].Key.Contains('+'))];
        Matcher = new PriorityTokenMatcher<HttpUserAgentRules.RobotDetector>(Keys, [1]);
        AnchorMatcher = new PriorityTokenMatcher<HttpUserAgentRules.RobotAnchorDetector>(HttpUserAgentRules.CreateRobotAnchors(Keys, HttpUserAgentRules.CuratedRobotAnchors), default);
    }

    public string? MatchFirst(ReadOnlySpan<char> original)
    {
        if (_first.Key is null || !original.Contains(_first.Key.AsSpan(), StringComparison.OrdinalIgnoreCase))
            return null;
        return _first.Name;
    }

    public string? MatchAfterFirst(ReadOnlySpan<char> original, ReadOnlySpan<char> decoded) =>
        MatchAfterFirst(original, decoded, UInt128.MaxValue);

    public string? MatchAfterFirst(ReadOnlySpan<char> original, ReadOnlySpan<char> decoded, UInt128 mask)
    {
        // Any mask other than all ones limits the search to candidate keys; all ones means no
        // filter.
        var selected = mask != UInt128.MaxValue ? UserAgentRuleIndex.FindKey(decoded, Keys, mask) : FindAfterFirst(decoded);
        foreach (var index in _literalPlusRules)
        {
            // Only plus rules ranked before the decoded match can override it; with selected 5,
            // index 3 can win but index 7 cannot. With -1, every plus rule is tried.
            if (selected >= 0 && index >= selected)
                break;
            if (original.Contains(Keys[index].AsSpan(), StringComparison.OrdinalIgnoreCase))
                return ReadOnlyEntries[index].Name;
        }

        return selected < 0 ? null : ReadOnlyEntries[selected].Name;
    }

    private int FindAfterFirst(ReadOnlySpan<char> decoded)
    {
        // Returns -1 without running the matcher when no keys lie past the start index or no
        // anchor occurs in the text.
        if (_decodedStart >= Keys.Length || !AnchorMatcher.ContainsAny(decoded)) return -1;
        return Matcher.Find(decoded, _decodedStart);
    }

    public IReadOnlyList<(string Key, string Name)> ReadOnlyEntries { get; }
    public string[] Keys { get; }
    public PriorityTokenMatcher<HttpUserAgentRules.RobotDetector> Matcher { get; }
    public PriorityTokenMatcher<HttpUserAgentRules.RobotAnchorDetector> AnchorMatcher { get; }
}
