/*
 * Wraps a Java FilteredArrayAdapter object so managed code can call it. KeepObject forwards to the
 * Java keepObject method through JNI, looking up the method ID on first use.
 */
using System;
using Android.Runtime;

namespace Com.Tokenautocomplete {
	[Register ("com/tokenautocomplete/FilteredArrayAdapter", DoNotGenerateAcw = true)]
	internal class FilteredArrayAdapterInvoker : FilteredArrayAdapter {
		/// <summary>
		/// Shared by all instances and zero until the first KeepObject call fills it in.
		/// </summary>
		static IntPtr id_keepObject_Ljava_lang_Object_Ljava_lang_String_;

		public FilteredArrayAdapterInvoker (IntPtr handle, JniHandleOwnership transfer)
			: base (handle, transfer)
		{
		}

		protected override Type ThresholdType {
			get { return typeof (FilteredArrayAdapterInvoker); }
		}

		[Register ("keepObject", "(Ljava/lang/Object;Ljava/lang/String;)Z", "GetKeepObject_Ljava_lang_Object_Ljava_lang_String_Handler")]
		protected override bool KeepObject (Java.Lang.Object p0, string p1)
		{
			if (id_keepObject_Ljava_lang_Object_Ljava_lang_String_ == IntPtr.Zero)
				id_keepObject_Ljava_lang_Object_Ljava_lang_String_ = JNIEnv.GetMethodID (class_ref, "keepObject", "(Ljava/lang/Object;Ljava/lang/String;)Z");
			// Local JNI references are made for both arguments, then deleted after the call so
			// they don't pile up.
			IntPtr native_p0 = JNIEnv.ToLocalJniHandle (p0);
			IntPtr native_p1 = JNIEnv.NewString (p1);
			bool result = JNIEnv.CallBooleanMethod (Handle, id_keepObject_Ljava_lang_Object_Ljava_lang_String_, new JValue [] { new JValue (native_p0), new JValue (native_p1) });
			JNIEnv.DeleteLocalRef (native_p0);
			JNIEnv.DeleteLocalRef (native_p1);
			// Keeps p0 reachable until the Java call has returned.
			GC.KeepAlive (p0);
			return result;
		}
	}
}
