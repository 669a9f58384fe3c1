/*
 * Connects a WebView-hosted drawing page to the activity. JavascriptResult receives the values
 * returned from script evaluation and routes each one by the DrawingAction it was built with.
 * JavaScriptInterface exposes methods that the page's script can call. Upload and snippet requests
 * run on thread-pool tasks, so the script call returns at once. Their results go back to the page
 * later through activity methods such as ReplaceNodeUrl.
 */
using Android.App;
using Android.OS;
using Android.Runtime;
using Android.Views;
using Android.Webkit;
using Android.Widget;
using Solderel.Core;
using Java.Interop;
using Java.Lang;
using Java.Util;
using Newtonsoft.Json.Linq;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Android.Net;
using Android.Provider;
using Android.Graphics.Pdf;
using AndroidX.Fragment.App;
using Exception = System.Exception;
using static Android.Views.View;
using Android.Graphics;
using Uri = Android.Net.Uri;
using ToolBar = AndroidX.AppCompat.Widget.Toolbar;

namespace Solderel.Android
{
    /// <summary>
    /// The action given at construction decides which activity method receives the string returned
    /// by the script.
    /// </summary>
    internal class JavascriptResult : Java.Lang.Object, IValueCallback
    {
        public string Result;
        private DrawingToolActivity drawingToolActivity;
        private DrawingAction drawingAction;
        public JavascriptResult(DrawingToolActivity drawingToolActivity, DrawingAction drawingAction)
        {
            this.drawingToolActivity = drawingToolActivity;
            this.drawingAction = drawingAction;
        }
        public void OnReceiveValue(Java.Lang.Object result)
        {
            Result = ((Java.Lang.String)result).ToString();
            if (drawingAction == DrawingAction.GetDrawingData)
            {
                drawingToolActivity.SetDrawingData(Result);
                Util.zwibblerTest = Result;
            }
            else if (drawingAction == DrawingAction.SaveSnapShotData)
            {
                // Starts as an empty list so that SetSnapshotData still receives an empty list
                // when deserialization throws.
                List<ZwibblerPageOutput> zwibblerPageOutputs = new List<ZwibblerPageOutput>();
                try
                {
                    zwibblerPageOutputs = Result.Deserialize<List<ZwibblerPageOutput>>();
                }
                catch (Exception e)
                {
                    Comman.MintException(Class.SimpleName, "JSONArrayset", e);
                }
                drawingToolActivity.SetSnapshotData(zwibblerPageOutputs);
            }
            else if (drawingAction == DrawingAction.ReplaceMediaWithUrl)
            {
                 // The returned value is not used for this action; the callback only signals that
                 // the script finished before saving continues.
                 drawingToolActivity.CallSaveDataAfterImageUpload();
            }

        }

    }

    public class JavaScriptInterface : Java.Lang.Object
    {
        DrawingToolActivity drawingToolActivity;
        public JavaScriptInterface(DrawingToolActivity drawingToolActivity)
        {
            this.drawingToolActivity = drawingToolActivity;
        }

        [Export]
        [JavascriptInterface]
        public void UploadMedia(string data, string id)
        {
            // The upload runs on a background task so the script call returns immediately;
            // UploadMedia therefore runs off the UI thread.
            Task.Run(() =>
            {
                drawingToolActivity.UploadMedia(data, id);
            });
        }

        [Export]
        [JavascriptInterface]
        public bool CanAddSlides(int pageNumber)
        {
            // Students, and users whose premium setting is exactly "Premium", may add slides. For
            // anyone else the subscription flow is started and false is returned to the page.
            if (Validations.UserIsStudent() || (!string.IsNullOrEmpty(Settings.Instance.UserIsPremium) && Settings.Instance.UserIsPremium.Equals("Premium")))
            {
                return true;
            }
            else
            {
                Util.GetPurchaseProduct(drawingToolActivity, null, Util.CallApiType.UserSubscription);
                return false;
            }
        }

        [Export]
        [JavascriptInterface]
        public string GetAuthToken()
        {
            return Comman.AuthToken;
        }

        [Export]
        [JavascriptInterface]
        public void GetSnippet(string link, string id)
        {
            // Exceptions from the request are caught and dropped, so the page gets no replacement
            // for that id.
            Task.Run(async () =>
            {
                try
                {
                    var result = await APIClient.Instance.GetSnippetAsync(link, Util.IsDemo);
                    if (result != null)
                    {
                        drawingToolActivity.count++; 
                        // A missing snippet.imgUrl yields an empty string, which is still passed
                        // on as the node's URL.
                        string imgUrl = result.GetWithDefault("snippet.imgUrl", string.Empty);
                        drawingToolActivity.ReplaceNodeUrl(id,imgUrl);
                    }
                }
                catch (Exception)
                {
                }
            });
        }
    }


}
