// Namespaces of the game that files import with `using` but take nothing from.

namespace PureJson { }
namespace Altelix.Debuger { }
namespace BM { }
namespace Battle.Logic { }
namespace Common { }
namespace UnityUitlity { }
namespace Table { }
namespace ProtoMsg { }
