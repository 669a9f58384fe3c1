/*
 * Uploads one file in three steps. It requests an upload target from the API, posts the file as
 * multipart form data to the returned URL, then commits it so the API returns an
 * UploadedPhotoResponse. A semaphore lets one upload run at a time, and each step reads the file
 * from the static _currentFileUpload set at the start. An error with options is handed back
 * instead, other failures are reported through Comman.MintException and give null, and progress is
 * raised as a percentage string on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Net.Http.Handlers;
using System.Threading;
using System.Threading.Tasks;
using Android.App;

namespace Solderel.Core
{
	/// <summary>
	/// Describes the file to send. FileContent is posted as the form part named file, and IsDemo is
	/// passed to each API call.
	/// </summary>
	public class UploadFileInfo
	{
		public string AlbumId { get; set; }
		public string FileName { get; set; }
		public string MimeType { get; set; }
		public bool IsDemo{ get; set; }
		public StreamContent FileContent { get; set; }
	}

	/// <summary>
	/// Upload target returned by the first step. Url receives the post, each entry in Fields
	/// becomes its own form part named by its key, and State is sent back on commit.
	/// </summary>
	public class GetUploadUrlInfo
	{
		public Dictionary<string, string> Fields { get; set; }

		public string State { get; set; }

		public string Url { get; set; }
	}

	public class GetUploadUrlResponse
	{
		public string Status { get; set; }
		public GetUploadUrlInfo Data { get; set; }
        public string message { get; set; }
        public List<Options> options { get; set; }
		public List<MetaOption> metaOptions { get; set; }
    }

   public class Metadata
   {
      public string mailTo { get; set; }
      public string upgradeUrl { get; set; }
      public string defaultAlbumId { get; set; }
   }

   public class Options
   {
      public Metadata metadata { get; set; }
      public string action { get; set; }
      public string displayName { get; set; }
   }
   public class MetaOption
   {
	   public string type { get; set; }
	   public string url { get; set; }
	   public string displayName { get; set; }
   }

	public static class UploadManager
	{
		/// <summary>
		/// Shared static state: uploads run one at a time, so each one's later steps read its own
		/// file info.
		/// </summary>
		private static UploadFileInfo _currentFileUpload;
		/// <summary>
		/// The initial and maximum count are both 1, so a second UploadFileAsyc waits until the
		/// first releases in its finally.
		/// </summary>
		private static readonly SemaphoreSlim _uploadLock = new SemaphoreSlim(1, 1);
		public static Activity _activity;
		public static event Action<string> UploadVideoPercentage;

		public async static Task<UploadedPhotoResponse> UploadFileAsyc(UploadFileInfo fileInfo, Activity activity, bool IsFeedbackMedia = false)
		{
			// The lock is taken before the shared statics are set, so a waiting call cannot
			// overwrite the file info of one in progress.
			await _uploadLock.WaitAsync();
			_currentFileUpload = fileInfo;
			_activity = activity;
			try
			{
				var uploadUrlInfo = await GetUploadUrl(IsFeedbackMedia);

				// Status is compared case-insensitively. A null response, or any status other than
				// success, falls through to null unless the error branch below applies.
				if (uploadUrlInfo != null && String.Compare(uploadUrlInfo.Status, "success", StringComparison.OrdinalIgnoreCase) == 0)
				{
					var success = await UploadSolderelFilesTmpAsyc(uploadUrlInfo.Data, _activity);

					if (success)
					{
						return await CommitFileUploadToServer(uploadUrlInfo.Data);
					}
				}
				else if (uploadUrlInfo != null && String.Compare(uploadUrlInfo.Status, "error", StringComparison.OrdinalIgnoreCase) == 0 && uploadUrlInfo.options != null && uploadUrlInfo.options.Count > 0)
				{
					// An error status with at least one option is handed back with its message and
					// choices; an error without options gives null.
					return new UploadedPhotoResponse { Status = uploadUrlInfo.Status, message = uploadUrlInfo.message, options = uploadUrlInfo.options, metaOptions = uploadUrlInfo.metaOptions };
				}


			}
			catch (Exception ex)
			{
				Console.WriteLine("UploadFileAsyc : " + ex.Message);
				Comman.MintException("UploadManager", "UploadFileAsyc", ex);
			}
			finally
			{
				_uploadLock.Release();
			}

			return null;
		}

		/// <summary>
		/// Relies on _currentFileUpload being set first. It asks v3/upload for a target for the
		/// file's MIME type; exceptions are reported and give null.
		/// </summary>
		private async static Task<GetUploadUrlResponse> GetUploadUrl(bool IsFeedbackMedia = false)
		{
			try
			{
				var body = new Newtonsoft.Json.Linq.JObject();
				body.Add("type", _currentFileUpload.MimeType);
				body.Add("action", "getUrlForUpload");
				body.Add("isFeedbackMedia", IsFeedbackMedia);

				string _url = "v3/upload";
				return await APIClient.Instance.NewProcessRequestAsync<GetUploadUrlResponse>(_url, "application/json", "POST", body, _currentFileUpload.IsDemo);
			}
			catch (Exception ex)
			{
				Console.WriteLine("GetUploadUrl : {0}", ex.Message);
				Comman.MintException("UploadManager", "GetUploadUrl", ex);
			}
			return null;
		}

		private async static Task<bool> UploadSolderelFilesTmpAsyc(GetUploadUrlInfo uploadUrlInfo, Activity activity)
		{
			try
			{
				// Sets TLS 1.2 for every later connection in the process, not only for this
				// request.
				System.Net.ServicePointManager.SecurityProtocol = System.Net.SecurityProtocolType.Tls12;

				using (var handler = new ProgressMessageHandler())
				{
					var httpClient = HttpClientFactory.Create(handler);
					using (httpClient)
					{
						using (var dataProvider = new MultipartFormDataContent("AndroidBoundary"))
						{
							//for image file donot use Bearer-header and body parameters
							dataProvider.Add(new StringContent(_currentFileUpload.MimeType), "Content-Type");
							dataProvider.Add(new StringContent("attachment; filename=" + _currentFileUpload.FileName), "Content-Disposition");

							foreach (var item in uploadUrlInfo.Fields)
								dataProvider.Add(new StringContent(item.Value), item.Key);

							//key should be name = "file"
							dataProvider.Add(_currentFileUpload.FileContent, "file", _currentFileUpload.FileName);

							//Album id should be in param Key="albumId"
							if (!string.IsNullOrWhiteSpace(_currentFileUpload.AlbumId))
								dataProvider.Add(new StringContent(_currentFileUpload.AlbumId), "albumId");

							// A post still running after thirty minutes is cancelled and ends in
							// the catch below, giving false.
							httpClient.Timeout = TimeSpan.FromMinutes(30);
							await dataProvider.ReadAsStreamAsync();

							// Progress is only forwarded while the activity is not finished, and
							// it is moved onto that activity's UI thread. Errors there are
							// reported and not rethrown.
							handler.HttpSendProgress += (s, e) =>
							{
								if (Solderel.Android.Util.IsActivityNotFinished(activity))
								{
									activity.RunOnUiThread(() =>
									   {
										   try
										   {
											   // Integer math truncates the result: 1500 of 4000
											   // bytes gives 150000 / 4000 = 37.
											   var percentage = (100 * e.BytesTransferred) / e.TotalBytes;
											   if (UploadVideoPercentage != null)
												   UploadVideoPercentage(percentage.ToString());
										   }
										   catch (Exception ex)
										   {
											   Comman.MintException("UploadManager", "HttpSendProgress: ", ex);
										   }

									   });
								}

							};
							// Dropping the scheme prefix leaves host and path for the authority
							// header; the post itself still uses the full Url.
							var uploadUrl = uploadUrlInfo.Url.Replace("https://", "");
							dataProvider.Headers.Add("authority", uploadUrl);
							try
							{
								var response = await httpClient.PostAsync(uploadUrlInfo.Url, dataProvider);
								Console.WriteLine(await response.Content.ReadAsStringAsync());
								// Success means only a 2xx status; the response body is logged
								// either way.
								return response.IsSuccessStatusCode;
							}
							catch (Exception ex)
							{
								Console.WriteLine("UploadSignAsyc 1: " + ex.Message);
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
		/// Commits the uploaded file at v2/upload using the State from the first step, plus name,
		/// type and album. Only a response with a success status is returned.
		/// </summary>
		private async static Task<UploadedPhotoResponse> CommitFileUploadToServer(GetUploadUrlInfo uploadUrlInfo)
		{
			try
			{
				var body = new Newtonsoft.Json.Linq.JObject();
				body.Add("state", uploadUrlInfo.State);
				body.Add("name", _currentFileUpload.FileName);
				body.Add("type", _currentFileUpload.MimeType);
				body.Add("s3file", true);
				body.Add("action", "commitFile");
				if (!string.IsNullOrWhiteSpace(_currentFileUpload.AlbumId))
					body.Add("albumId", _currentFileUpload.AlbumId);

				string _url = "v2/upload";

				var response = await APIClient.Instance.NewProcessRequestAsync<UploadedPhotoResponse>(_url,
				                                                                                      "application/json",
				                                                                                      "POST",
				                                                                                      body,
				                                                                                      _currentFileUpload.IsDemo);
				// A null response throws here and is caught, so it also gives null.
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
	}
}
