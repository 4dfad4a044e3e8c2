// Stand-in for Freed.Core namespaces that the app imports but takes nothing from; each needs a
// type to exist.
namespace Freed.Core.BL.Fields.Contracts { internal static class Namespace { } }
namespace Freed.Core.BL.ListItems { internal static class Namespace { } }
namespace Freed.Core.BL.Processing.Extensions { internal static class Namespace { } }
namespace Freed.Core.BL.Services { internal static class Namespace { } }
namespace Freed.Core.Common.Interfaces { internal static class Namespace { } }
namespace Freed.Core.Contracts.DomainModels.Account { internal static class Namespace { } }
namespace Freed.Core.Interactions { internal static class Namespace { } }
namespace Freed.Core.Resources.Strings { internal static class Namespace { } }
namespace Freed.Core.Services.Contracts { internal static class Namespace { } }
namespace Freed.Core.UI.Cms.Contents { internal static class Namespace { } }
namespace Freed.Core.Contracts { internal static class Namespace { } }
namespace Freed.Core.Events.Args { internal static class Namespace { } }
namespace Freed.Core.Mvx { internal static class Namespace { } }
namespace Freed.Core.ViewModels.Helpers { internal static class Namespace { } }
namespace Freed.Core.ViewModels.UI { internal static class Namespace { } }
