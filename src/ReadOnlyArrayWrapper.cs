using System.Collections.ObjectModel;

namespace TorleNix.HttpUserAgentParser;

internal sealed class ReadOnlyArrayWrapper<T>(T[] items) : ReadOnlyCollection<T>(items);
