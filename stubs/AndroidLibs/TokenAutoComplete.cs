// Stand-in for the TokenAutoComplete binding (Com.Tokenautocomplete): the managed side of Java's
// abstract com.tokenautocomplete.FilteredArrayAdapter, with the members its Invoker
// (ComTokenautocomplete, which the real binding assembly holds) uses. The Java side has the
// adapter that an app typically writes in Java.
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Android.Widget;

[assembly: InternalsVisibleTo("ComTokenautocomplete")]

namespace Com.Tokenautocomplete
{
    [Register("com/tokenautocomplete/FilteredArrayAdapter", DoNotGenerateAcw = true)]
    public abstract class FilteredArrayAdapter : ArrayAdapter
    {
        internal static IntPtr class_ref = JNIEnv.FindClass("com/tokenautocomplete/FilteredArrayAdapter");

        static FilteredArrayAdapter()
        {
            // Java side: keepObject keeps the objects whose toString() starts with the mask, ignoring case.
            JNIEnv.RegisterJavaClass("com/tokenautocomplete/example/StartsWithAdapter", new Dictionary<string, Func<object[], object>>
            {
                ["keepObject(Ljava/lang/Object;Ljava/lang/String;)Z"] = args => args[0].ToString().StartsWith((string)args[1], StringComparison.OrdinalIgnoreCase),
            });
        }

        protected FilteredArrayAdapter(IntPtr javaReference, JniHandleOwnership transfer) : base(javaReference, transfer) { }

        [Register("keepObject", "(Ljava/lang/Object;Ljava/lang/String;)Z", "GetKeepObject_Ljava_lang_Object_Ljava_lang_String_Handler")]
        protected abstract bool KeepObject(Java.Lang.Object p0, string p1);
    }
}
