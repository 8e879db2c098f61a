/*
 * Tests the robot set built from five keys: entries stay in order, MatchFirst looks only at the
 * first key, and MatchAfterFirst checks later keys in raw and decoded text under a bit mask.
 */
using System.Net;
using Xunit;

namespace TorleNix.HttpUserAgentParser.Tests;

public class HttpUserAgentRobotSetTests
{
    private static readonly (string, string)[] Robots =
        [("Googlebot", "Google"), ("+yandex.com", "Yandex"), ("bingbot", "Bing"), ("facebookexternalhit", "Facebook"), ("+baidu.com", "Baidu")];

    private static readonly HttpUserAgentRobotSet Set = new(Robots);

    /// <summary>
    /// Passes the raw agent plus its URL-decoded form, where each '+' becomes a space, so keys with
    /// spaces can still match.
    /// </summary>
    private static string? Match(HttpUserAgentRobotSet set, string userAgent) =>
        set.MatchAfterFirst(userAgent, WebUtility.UrlDecode(userAgent));

    [Fact]
    public void ConstructorKeepsEntriesAndKeysInOrder()
    {
        Assert.Equal(Robots, Set.ReadOnlyEntries);
        Assert.Equal(["Googlebot", "+yandex.com", "bingbot", "facebookexternalhit", "+baidu.com"], Set.Keys);
    }

    [Fact]
    public void MatchFirstFindsOnlyTheFirstKeyIgnoringCase()
    {
        Assert.Equal("Google", Set.MatchFirst("compatible; GOOGLEBOT/2.1"));
        Assert.Null(Set.MatchFirst("compatible; bingbot/2.0"));
        Assert.Null(new HttpUserAgentRobotSet([]).MatchFirst("Googlebot"));
    }

    [Fact]
    public void MatchAfterFirstFindsALaterKeyOrNothing()
    {
        Assert.Equal("Bing", Match(Set, "compatible; BingBot/2.0"));
        Assert.Null(Match(Set, "curl/8.5.0"));
        // Googlebot is the first key, which MatchAfterFirst skips, so it yields null.
        Assert.Null(Match(Set, "Googlebot/2.1"));
    }

    [Fact]
    public void KeyWithoutCuratedAnchorIsFound() =>
        Assert.Equal("Facebook", Match(Set, "facebookexternalhit/1.1"));

    [Fact]
    public void PlusKeyInRawTextWinsOnlyWhenRankedEarlier()
    {
        Assert.Equal("Yandex", Match(Set, "bingbot/2.0 +yandex.com"));
        // +baidu.com ranks after bingbot, so Bing wins even though both occur.
        Assert.Equal("Bing", Match(Set, "bingbot/2.0 +baidu.com"));
        Assert.Equal("Baidu", Match(Set, "Baiduspider +baidu.com"));
    }

    [Fact]
    public void FirstKeyWithSpaceIsFoundInDecodedText()
    {
        var set = new HttpUserAgentRobotSet([("Yahoo! Slurp", "Yahoo"), ("bingbot", "Bing")]);
        // The raw text has '+' where the key has spaces, so MatchFirst on the undecoded text
        // misses.
        Assert.Null(set.MatchFirst("compatible;+Yahoo!+Slurp"));
        Assert.Equal("Yahoo", Match(set, "compatible;+Yahoo!+Slurp"));
    }

    [Fact]
    public void MaskLeavesOutKeysWhoseBitIsClear()
    {
        const string userAgent = "BingBot/2.0 facebookexternalhit/1.1";
        // Bits 2 and 3 select bingbot and facebookexternalhit; bingbot has the lower index and
        // wins.
        Assert.Equal("Bing", Set.MatchAfterFirst(userAgent, userAgent, 0b1100));
        Assert.Equal("Facebook", Set.MatchAfterFirst(userAgent, userAgent, 0b1000));
        // Bits 0 and 1 pick Googlebot and +yandex.com, neither of which occurs in the text.
        Assert.Null(Set.MatchAfterFirst(userAgent, userAgent, 0b0011));
    }
}
