// Namespaces that the Android files import and that hold no type of their own.
namespace Login { }
namespace SolderelAndroid.AdapterCallback { }
namespace SolderelAndroid.Helper { }
namespace Solderel.Helper { }
namespace Solderel.Android.Bitmap_Library { }
namespace Solderel.Android.Library { }
namespace Solderel.Library { }
namespace Solderel.Core.Entities { }
namespace Solderel.Core.Entities.Download { }
namespace Solderel.Core.Entities.SwipeUpdate { }
namespace Solderel.Core.CalendarCommunication { }
namespace Solderel.Core.CalendarCommunication.PhotosAndReactions { }
namespace Solderel.Core.DashboardCommunication { }
namespace Solderel.Objects { }
namespace solderel.shared.Core.ViewModels { }
namespace WebRequestFramework { }
namespace RoundCorneredLayout { }
