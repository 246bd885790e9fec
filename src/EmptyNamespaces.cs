// Namespaces of the game that files import with `using` but take nothing from. A namespace only
// exists in C# if it holds a type, so each holds one empty internal placeholder; nothing uses them.

namespace PureJson
{
    internal static class EmptyNamespace { }
}

namespace Altelix.Debuger
{
    internal static class EmptyNamespace { }
}

namespace BM
{
    internal static class EmptyNamespace { }
}

namespace Battle.Logic
{
    internal static class EmptyNamespace { }
}

namespace Common
{
    internal static class EmptyNamespace { }
}

namespace UnityUitlity
{
    internal static class EmptyNamespace { }
}

namespace Table
{
    internal static class EmptyNamespace { }
}

namespace ProtoMsg
{
    internal static class EmptyNamespace { }
}
