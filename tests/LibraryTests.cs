/*
 * Checks on the device that resource ids of bound libraries come out equal to the app's own ids,
 * and that a Java-side adapter answers its filter through JNI. The first test runs the app's
 * Resource class constructor before it compares anything. The second creates a Java object from
 * its class name, wraps it as a managed adapter and calls the non-public KeepObject by reflection.
 */
using System.Reflection;
using System.Runtime.CompilerServices;
using Android.Runtime;
using Com.Tokenautocomplete;
using Java.Interop;
using Xunit;

namespace Solderel.Tests
{
    [Collection("device")]
    public class LibraryTests
    {
        [Fact]
        public void LibraryResourceFieldsGetTheAppsIdsThroughResourceIdManager()
        {
            // The app's Resource type is initialised before any library field is read, so the
            // comparisons below see the values that initialisation sets.
            RuntimeHelpers.RunClassConstructor(typeof(global::Solderel.Android.Resource).TypeHandle);

            Assert.Equal(global::Solderel.Android.Resource.Attribute.fab_colorNormal, global::library.Resource.Attribute.fab_colorNormal);
            // The styleable array entry at the attribute's index must be the same id as the single
            // attribute field, so the array and the field agree.
            Assert.Equal(global::library.Resource.Attribute.fab_colorNormal, global::library.Resource.Styleable.FloatingActionButton[global::library.Resource.Styleable.FloatingActionButton_fab_colorNormal]);
            Assert.Equal(global::Solderel.Android.Resource.Id.ambilwarna_dialogView, global::velrador.Resource.Id.ambilwarna_dialogView);
        }

        [Fact]
        public void KeepObjectOfAJavaAdapterAnswersThroughJni()
        {
            var handle = JNIEnv.NewJavaObject("com/tokenautocomplete/example/StartsWithAdapter");
            var adapter = Java.Lang.Object.GetObject<FilteredArrayAdapter>(handle, JniHandleOwnership.DoNotTransfer);
            // KeepObject is non-public, so it is found only with Instance | NonPublic; a null
            // result would make Invoke throw.
            var keepObject = typeof(FilteredArrayAdapter).GetMethod("KeepObject", BindingFlags.Instance | BindingFlags.NonPublic);
            var localRefs = JniEnvironment.LocalReferenceCount;

            Assert.Equal("FilteredArrayAdapterInvoker", adapter.GetType().Name);
            // A query matching the start of the first word in other letter case is kept, while one
            // matching only the start of the second word is rejected.
            Assert.True((bool)keepObject.Invoke(adapter, new object[] { new Java.Lang.String("Maria Lopez"), "mAR" }));
            Assert.False((bool)keepObject.Invoke(adapter, new object[] { new Java.Lang.String("Maria Lopez"), "lop" }));
            // The local reference count must be back to its value from before the calls, so the
            // JNI calls leave no local references behind.
            Assert.Equal(localRefs, JniEnvironment.LocalReferenceCount);
        }
    }
}
