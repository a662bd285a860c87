/*
 * Fetches one page of transactions for a date range from a remote HTTP service and turns the JSON
 * reply into a Transaction. The base URL and authorization key are read from the application
 * settings on every access, not cached. Each call blocks the calling thread until the reply has
 * been read.
 */
using ObroLor.Backoffice.Integration.BigPag.Contracts;
using ObroLor.Backoffice.Integration.BigPag.Models;
using System;
using System.Configuration;
using System.Net.Http;
using System.Text.Json;

namespace ObroLor.Backoffice.Integration.BigPag
{
    public class BigPagAPI : IBigPagAPI
    {
        /// <summary>
        /// A single static client is shared by all instances and calls, so connections are reused
        /// instead of opened per request.
        /// </summary>
        private static readonly HttpClient _httpClient = new HttpClient();

        /// <summary>
        /// A missing setting makes this property throw when it is read, since ToString is called on
        /// the lookup result.
        /// </summary>
        private string _apiUrl => ConfigurationManager.AppSettings["apiBigPagUrl"].ToString();
        private string _apiKey => ConfigurationManager.AppSettings["apiBigPagKey"].ToString();

        public Transaction GetTransactions(DateTime startDate, DateTime endDate, int pageIndex, int pageSize)
        {
            // Dates are written to the second with no time-zone offset, so the DateTime Kind is
            // ignored; pageIndex and pageSize are passed through unchecked.
            string url = $"{_apiUrl}/Transaction/GetByPeriod?startDate={startDate:yyyy-MM-ddTHH:mm:ss}&endDate={endDate:yyyy-MM-ddTHH:mm:ss}&pageIndex={pageIndex}&pageSize={pageSize}";

            using (var request = new HttpRequestMessage(HttpMethod.Get, url))
            {
                request.Headers.Add("Authorization", _apiKey);

                // Result waits synchronously for the send to finish.
                using (var response = _httpClient.SendAsync(request).Result)
                {
                    if (response.IsSuccessStatusCode)
                    {
                        var jsonString = response.Content.ReadAsStringAsync().Result;

                        // Case-insensitive matching lets the lowercase model properties bind
                        // whatever casing the JSON uses.
                        return JsonSerializer.Deserialize<Transaction>(jsonString, new JsonSerializerOptions
                        {
                            PropertyNameCaseInsensitive = true
                        });
                    }
                    else
                    {
                        // Any non-success status is raised as a plain Exception carrying the
                        // status code and reason phrase, so callers never receive a partial
                        // result.
                        throw new Exception($"Erro na requisição: {response.StatusCode} - {response.ReasonPhrase}");
                    }
                }
            }
        }
    }
}
