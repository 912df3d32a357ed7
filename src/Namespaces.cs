// Namespaces of the maker's framework that the project's files import but that hold none of the
// types they use. Vellatix.DB is not among them: DB is a static class (see DB.cs).

namespace Vellatix.Achievements { }
namespace Vellatix.Async { }
namespace Vellatix.Client { }
namespace Vellatix.CMath { }
namespace Vellatix.Composition { }
namespace Vellatix.Connectivity { }
namespace Vellatix.Coroutines { }
namespace Vellatix.DBHandlers { }
namespace Vellatix.Dirt.Common { }
namespace Vellatix.Dirt.Hangars { }
namespace Vellatix.Dirt.Lockers { }
namespace Vellatix.Display { }
namespace Vellatix.GameRules { }
namespace Vellatix.Inspector { }
namespace Vellatix.MSG { }
namespace Vellatix.NGUI.Binding { }
namespace Vellatix.Persistence { }
namespace Vellatix.Preferences { }
namespace Vellatix.Prototype { }
namespace Vellatix.Ride { }
namespace Vellatix.Server.DBPrefab { }
namespace Vellatix.SimpleJson { }
namespace Vellatix.Tutorials { }
namespace Vellatix.UI { }
namespace Vellatix.Utils { }
