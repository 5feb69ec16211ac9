/*
 * Turns export and print requests into browser downloads. Each method posts its options to the
 * server and then passes the result to a JavaScript download function through IJSRuntime. A failed
 * post ends the call with no error, except that a 404 on print data also shows a notification.
 */
using System.Dynamic;
using CALVONOR.Shared.UI.Blazor.Services;
using Governance.ViewModel.Records;
using Microsoft.JSInterop;
using System.Net.Http;
using System.Net;
using System.Text.Json;
using System.Threading.Tasks;
using System.Net.Http.Json;
using System.Net.Http.Headers;
using System;

namespace Governance.Web.Services
{
	public class ExportDataService
	{
		private readonly HttpClient _httpClient;
		private readonly IJSRuntime _jsRuntime;
		private readonly GaNotificationService _gaNotificationService;

		public ExportDataService(HttpClient httpClient, IJSRuntime jsRuntime, GaNotificationService gaNotificationService)
		{
			_httpClient = httpClient;
			_jsRuntime = jsRuntime;
			_gaNotificationService = gaNotificationService;
		}

		public async Task ExportRecords(AdvancedExportOptionsViewModel options)
		{
			var response = await _httpClient.PostAsJsonAsync($"/api/records/export", options);

			if (response.IsSuccessStatusCode)
			{
				// The reply is a file id, not the file itself; the browser then fetches the
				// workbook from the download URL.
				var fileId =  await response.Content.ReadFromJsonAsync<string>();
				await _jsRuntime.InvokeVoidAsync("downloadFromUrl.download", new {Url = $"/api/records/export/download?fileId={fileId}", FileName = "EntityRecords.xlsx"});
			}
		}
		public async Task PrintRecord(PrintRecordOptionsViewModel options)
		{
			var response = await _httpClient.PostAsJsonAsync($"/api/record/print/filename", options);

			if (!response.IsSuccessStatusCode)
				return;

			var filename = await response.Content.ReadAsStringAsync();
			// The same options are posted twice: first for the filename, read as raw text, then
			// for the PDF bytes.
			var dataResponse = await _httpClient.PostAsJsonAsync($"/api/record/print/data", options);
			if (dataResponse.StatusCode == HttpStatusCode.NotFound)
			{
				_gaNotificationService.ShowErrorMessage("User selected does not have access to record");

			}

			// A 404 also reaches this return after its message is shown, so no download starts.
			if (!dataResponse.IsSuccessStatusCode)
				return;

			var data = await dataResponse.Content.ReadAsByteArrayAsync() ;
			await _jsRuntime.InvokeVoidAsync("downloadFromByteArray.download", new { Stream = data, FileName = filename, MimeType = "application/pdf" });
		}

	}
}
