/*
 * Uploads one file in three server round trips: it asks the API for an upload address and form
 * fields, posts the file there as multipart form data, then commits it by sending back the state
 * it was given. UploadFileAsyc stores the file info in a field that all three private steps read,
 * so that field must be set before any step runs, and a later call on the same instance replaces
 * it. Each step logs its exceptions and turns them into null or false, so UploadFileAsyc itself
 * never throws.
 */
using System;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Handlers;
using System.Threading.Tasks;
using Android.App;

namespace Solderel.Core
{
    /// <summary>
    /// Instance version of the uploader: each instance keeps its own file info, so separate
    /// instances do not overwrite each other. It reports no progress.
    /// </summary>
    public class UploadManagerNew: IDisposable
    {
        /// <summary>
        /// Read by every step; after Dispose it is null, and any step then throws inside its own
        /// try and reports failure.
        /// </summary>
        private UploadFileInfo _currentFileUpload;
        public async Task<UploadedPhotoResponse> UploadFileAsyc(UploadFileInfo fileInfo ,bool IsFeedbackMedia = false)
        {
            // Stored first because GetUploadUrl, the post and the commit all read this field
            // instead of taking the file info as a parameter.
            _currentFileUpload = fileInfo;
            
            try
            {
                var uploadUrlInfo = await GetUploadUrl(IsFeedbackMedia);

                // Status is matched ignoring case; a null response, any other status, or an
                // "error" without options falls through to the final null.
                if (uploadUrlInfo != null && String.Compare(uploadUrlInfo.Status, "success", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    // The post must succeed before the commit; any failure returns null.
                    var success = await UploadSolderelFilesTmpAsyc(uploadUrlInfo.Data);

                    if (success)
                    {
                        return await CommitFileUploadToServer(uploadUrlInfo.Data);
                    }
                }
                else if (uploadUrlInfo != null && String.Compare(uploadUrlInfo.Status, "error", StringComparison.OrdinalIgnoreCase) == 0 && uploadUrlInfo.options != null && uploadUrlInfo.options.Count > 0)
                {
                    // An "error" with at least one option is handed back so the caller can show
                    // those choices, together with the server's message and metaOptions.
                    return new UploadedPhotoResponse { Status = uploadUrlInfo.Status, message = uploadUrlInfo.message, options = uploadUrlInfo.options, metaOptions = uploadUrlInfo.metaOptions };
                }


            }
            catch (Exception ex)
            {
                Console.WriteLine("UploadFileAsyc : " + ex.Message);
                Comman.MintException("UploadManager", "UploadFileAsyc", ex);
            }

            // Reached when the address request or the post fails, or when the status is neither
            // usable case.
            return null;
        }

        private async Task<GetUploadUrlResponse> GetUploadUrl(bool IsFeedbackMedia = false)
        {
            try
            {
                var body = new Newtonsoft.Json.Linq.JObject();
                // The body carries the MIME type, the action name and the feedback flag; IsDemo
                // goes to the API client alongside it.
                body.Add("type", _currentFileUpload.MimeType);
                body.Add("action", "getUrlForUpload");                
                body.Add("isFeedbackMedia", IsFeedbackMedia);

                string _url = "v3/upload";
                // The response is returned whatever its status; UploadFileAsyc decides what to do
                // with it.
                return await APIClient.Instance.NewProcessRequestAsync<GetUploadUrlResponse>(_url, "application/json", "POST", body, _currentFileUpload.IsDemo);
            }
            catch (Exception ex)
            {
                Console.WriteLine("GetUploadUrl : {0}", ex.Message);
                Comman.MintException("UploadManager", "GetUploadUrl", ex);
            }
            return null;
        }

        /// <summary>
        /// Returns false on any exception or a non-success status; the file part goes under the
        /// form key "file".
        /// </summary>
        private async Task<bool> UploadSolderelFilesTmpAsyc(GetUploadUrlInfo uploadUrlInfo)
        {
            try
            {               
                using (var handler = new ProgressMessageHandler())
                {
                    var httpClient = HttpClientFactory.Create(handler);
                    using (httpClient)
                    {
                        // Every part is separated by the fixed boundary "AndroidBoundary".
                        using (var dataProvider = new MultipartFormDataContent("AndroidBoundary"))
                        {
                            //for image file donot use Bearer-header and body parameters
                            dataProvider.Add(new StringContent(_currentFileUpload.MimeType), "Content-Type");
                            // These are plain form fields named "Content-Type" and
                            // "Content-Disposition", not headers on the file part.
                            dataProvider.Add(new StringContent("attachment; filename=" + _currentFileUpload.FileName), "Content-Disposition");

                            // Server-supplied fields are added as-is before the file; a null
                            // Fields throws and the method returns false.
                            foreach (var item in uploadUrlInfo.Fields)
                                dataProvider.Add(new StringContent(item.Value), item.Key);

                            //key should be name = "file"
                            dataProvider.Add(_currentFileUpload.FileContent, "file", _currentFileUpload.FileName);

                            //Album id should be in param Key="albumId"
                            if (!string.IsNullOrWhiteSpace(_currentFileUpload.AlbumId))
                                dataProvider.Add(new StringContent(_currentFileUpload.AlbumId), "albumId");

                            // Set before PostAsync; changing Timeout after a request has been sent
                            // throws.
                            httpClient.Timeout = TimeSpan.FromMinutes(30);
                            await dataProvider.ReadAsStreamAsync();

                            // No progress is reported by this version.
                            handler.HttpSendProgress += (s, e) =>
                            {
                                
                            };
                            var uploadUrl = uploadUrlInfo.Url.Replace("https://", "");
                            dataProvider.Headers.Add("authority", uploadUrl);
                            try
                            {
                                var response = await httpClient.PostAsync(uploadUrlInfo.Url, dataProvider);
                                // The body is read and logged before the status is checked.
                                Console.WriteLine(await response.Content.ReadAsStringAsync());
                                // Any 2xx status counts as success.
                                return response.IsSuccessStatusCode;
                            }
                            catch (Exception ex)
                            {
                                Console.WriteLine("UploadSignAsyc 1: " + ex.Message);
                                // Network errors and the 30-minute timeout land here, then fall
                                // through to return false.
                                Comman.MintException("UploadManager", "UploadSignAsyc: ", ex);
                            }
                        }
                    }
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine("UploadSignAsyc : " + ex.Message);
                Comman.MintException("UploadManager", "UploadSolderelFilesTmpAsyc", ex);
            }
            return false;
        }

        /// <summary>
        /// Null unless the server answers "success" in any case; a null response throws and is
        /// caught.
        /// </summary>
        private async Task<UploadedPhotoResponse> CommitFileUploadToServer(GetUploadUrlInfo uploadUrlInfo)
        {
            try
            {
                var body = new Newtonsoft.Json.Linq.JObject();
                // Sends back the State received with the upload address, so the commit refers to
                // the upload just posted.
                body.Add("state", uploadUrlInfo.State);
                body.Add("name", _currentFileUpload.FileName);
                body.Add("type", _currentFileUpload.MimeType);
                // The s3file flag is always true in this request.
                body.Add("s3file", true);
                body.Add("action", "commitFile");
                if (!string.IsNullOrWhiteSpace(_currentFileUpload.AlbumId))
                    body.Add("albumId", _currentFileUpload.AlbumId);

                // The commit goes to "v2/upload", while the address request used "v3/upload".
                string _url = "v2/upload";

                var response = await APIClient.Instance.NewProcessRequestAsync<UploadedPhotoResponse>(_url,
                                                                                                      "application/json",
                                                                                                      "POST",
                                                                                                      body,
                                                                                                      _currentFileUpload.IsDemo);
                // Case-insensitive, as in UploadFileAsyc; any other status falls through to null.
                if (String.Compare(response.Status, "success", StringComparison.OrdinalIgnoreCase) == 0)
                {
                    return response;
                }

            }
            catch (Exception ex)
            {
                Console.WriteLine("UploadSignAsyc : {0}", ex.Message);
                Comman.MintException("UploadManager", "CommitFileUploadToServer", ex);
            }
            return null;
        }

        /// <summary>
        /// Only drops the file info reference; the file content stream is not disposed here.
        /// </summary>
        public void Dispose()
        {
            // A later UploadFileAsyc call sets the field again, so the instance can still be used
            // after this.
            _currentFileUpload = null;
        }
    }
}
