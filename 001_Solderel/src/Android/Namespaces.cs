// Namespaces that the Android files import and that hold no type of their own.
namespace Login { }
namespace SolderelAndroid.AdapterCallback { }
namespace SolderelAndroid.Helper { }
namespace Solderel.Helper { }
