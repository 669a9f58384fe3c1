global using Util = Solderel.Android.Util;
// Namespaces that the HelperClasses files import and that hold no type of their own.
namespace Solderel.Core.Offline { }
namespace Solderel.Core.Enums { }
