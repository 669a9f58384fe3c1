using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.Http;
using Android.App;
using Android.Content.PM;
using Android.OS;
using Android.Views;
using Android.Webkit;
using Newtonsoft.Json;
using Solderel.Core;

namespace Solderel.Android
{
    /// <summary>
    /// The drawing tool: a Zwibbler page in a WebView, bridged by JavaScriptInterface (the page's
    /// "Android" object) and JavascriptResult. Media the page hands over is uploaded and put back
    /// as a URL; then the drawing (Util.zwibblerTest) and the pages' snapshots
    /// (Util.zwibblerSnapshots) are read and the screen closes with them.
    /// </summary>
    [Activity(Label = "Drawing tool", ScreenOrientation = ScreenOrientation.Portrait)]
    public class DrawingToolActivity : BaseSolderelFragmentActivity
    {
        WebView webViewDrawing;
        /// <summary>
        /// Link previews the page has been given so far.
        /// </summary>
        public int count;

        protected override void OnCreate(Bundle bundle)
        {
            base.OnCreate(bundle);
            RequestWindowFeature(WindowFeatures.NoTitle);
            SetContentView(Resource.Layout.DrawingToolLayout);
            try
            {
                webViewDrawing = FindViewById<WebView>(Resource.Id.webViewDrawing);
                webViewDrawing.Settings.JavaScriptEnabled = true;
                webViewDrawing.AddJavascriptInterface(new JavaScriptInterface(this), "Android");
                webViewDrawing.LoadUrl("file:///android_asset/zwibbler/index.html?drawing=" + Uri.EscapeDataString(Util.zwibblerTest ?? string.Empty));
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "OnCreate", ex);
            }
        }

        /// <summary>
        /// Runs a page function with the arguments as JSON literals; its answer goes to result.
        /// </summary>
        void RunScript(string function, IValueCallback result, params string[] args)
        {
            var script = function + "(" + string.Join(",", args.Select(a => JsonConvert.SerializeObject(a))) + ")";
            RunOnUiThread(() => webViewDrawing.EvaluateJavascript(script, result));
        }

        /// <summary>
        /// Uploads a medium the page holds as a data URL (data:TYPE;base64,...) and has the page
        /// show it from the server's URL instead.
        /// </summary>
        public async void UploadMedia(string data, string id)
        {
            try
            {
                var comma = data.IndexOf(',');
                var mimeType = data.Substring(5, data.IndexOf(';') - 5);
                var bytes = Convert.FromBase64String(data.Substring(comma + 1));
                var fileInfo = new UploadFileInfo
                {
                    FileName = id + "." + mimeType.Split('/').Last(),
                    MimeType = mimeType,
                    IsDemo = Util.IsDemo,
                    FileContent = new StreamContent(new MemoryStream(bytes)),
                };
                var response = await UploadManager.UploadFileAsyc(fileInfo, this);
                if (response != null && "success".Equals(response.Status, StringComparison.OrdinalIgnoreCase))
                {
                    RunScript("replaceMediaWithUrl", new JavascriptResult(this, DrawingAction.ReplaceMediaWithUrl), id, response.Data.Url);
                }
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "UploadMedia", ex);
            }
        }

        public void CallSaveDataAfterImageUpload()
        {
            RunScript("getDrawingData", new JavascriptResult(this, DrawingAction.GetDrawingData));
        }

        public void SetDrawingData(string drawingData)
        {
            RunScript("getSnapshots", new JavascriptResult(this, DrawingAction.SaveSnapShotData));
        }

        /// <summary>
        /// pages is null when the page gave no snapshots.
        /// </summary>
        public void SetSnapshotData(List<ZwibblerPageOutput> pages)
        {
            try
            {
                Util.zwibblerSnapshots = (pages ?? new List<ZwibblerPageOutput>()).Select(p => string.IsNullOrEmpty(p.video)
                    ? new DrawingMedia { mediaType = "image", url = p.image }
                    : new DrawingMedia { mediaType = "video", url = p.video, thumbnail = p.image }).ToList();
                SetResult(Result.Ok);
                Finish();
            }
            catch (Exception ex)
            {
                Comman.MintException(Class.SimpleName, "SetSnapshotData", ex);
            }
        }

        public void ReplaceNodeUrl(string id, string imgUrl)
        {
            RunScript("replaceNodeUrl", null, id, imgUrl);
        }
    }
}
