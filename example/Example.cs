/*
 * For each command-line argument, prints the matched robot label, trying the first key, then later
 * keys on raw and URL-decoded text.
 */
#:project ../src/TorleNix.HttpUserAgentParser.csproj
using System.Net;
using TorleNix.HttpUserAgentParser;

var robots = new HttpUserAgentRobotSet(
[
    ("Googlebot", "Googlebot"),
    ("+http://yandex.com/bots", "YandexBot"),
    ("bingbot", "Bingbot"),
    ("facebookexternalhit", "Facebook"),
]);
foreach (var userAgent in args)
    Console.WriteLine(robots.MatchFirst(userAgent) ?? robots.MatchAfterFirst(userAgent, WebUtility.UrlDecode(userAgent)) ?? "no robot");
