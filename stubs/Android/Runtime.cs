// Stand-in for Android.Runtime of Mono.Android: the attributes and handles that bound and
// generated code name. Resource ids are refreshed through ResourceIdManager as Xamarin does.
using System;
using System.Linq;
using System.Reflection;
using System.Runtime.CompilerServices;

// The AndroidX and third-party stand-ins are part of the same device: they hook into the
// activity's menus and the device's lists. The tests drive the device's lifecycle hooks.
[assembly: InternalsVisibleTo("AndroidLibs")]
[assembly: InternalsVisibleTo("Solderel.Tests")]

namespace Android.Runtime
{
    public interface IJavaObject
    {
        IntPtr Handle { get; }
    }

    public enum JniHandleOwnership
    {
        DoNotTransfer = 0,
        TransferLocalRef = 1,
        TransferGlobalRef = 2,
    }

    [AttributeUsage(AttributeTargets.All, AllowMultiple = false)]
    public sealed class RegisterAttribute : Attribute
    {
        public RegisterAttribute(string name) { Name = name; }
        public RegisterAttribute(string name, string signature, string connector) { Name = name; Signature = signature; Connector = connector; }
        public string Name { get; }
        public string Signature { get; set; }
        public string Connector { get; set; }
        public bool DoNotGenerateAcw { get; set; }
        public int ApiSince { get; set; }
    }

    [AttributeUsage(AttributeTargets.Parameter | AttributeTargets.ReturnValue)]
    public sealed class GeneratedEnumAttribute : Attribute
    {
    }

    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class ResourceDesignerAttribute : Attribute
    {
        public ResourceDesignerAttribute(string fullName) { FullName = fullName; }
        public string FullName { get; }
        public bool IsApplication { get; set; }
    }

    /// <summary>Calls the application's Resource.UpdateIdValues once, as Xamarin's runtime does.</summary>
    public static class ResourceIdManager
    {
        static bool _done;

        public static void UpdateIdValues()
        {
            if (_done)
            {
                return;
            }
            _done = true;
            foreach (var asm in AppDomain.CurrentDomain.GetAssemblies())
            {
                var attr = asm.GetCustomAttribute<ResourceDesignerAttribute>();
                if (attr == null || !attr.IsApplication)
                {
                    continue;
                }
                var method = asm.GetType(attr.FullName)?.GetMethod("UpdateIdValues", BindingFlags.Public | BindingFlags.Static);
                method?.Invoke(null, null);
            }
        }
    }
}
