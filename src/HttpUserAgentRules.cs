using System;

namespace TorleNix.HttpUserAgentParser;

internal static class HttpUserAgentRules
{
    public sealed class RobotDetector;
    public sealed class RobotAnchorDetector;

    public static readonly string[] CuratedRobotAnchors = ["bot", "crawl", "spider"];

    // A key that holds no curated anchor is its own anchor, so the anchor pre-check never hides it.
    public static string[] CreateRobotAnchors(string[] keys, string[] anchors) =>
        Array.ConvertAll(keys, key => Array.Find(anchors, anchor => key.Contains(anchor, StringComparison.OrdinalIgnoreCase)) ?? key);
}
