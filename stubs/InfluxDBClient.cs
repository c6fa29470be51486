// Replacement for the InfluxDB client library (AdysTech.InfluxDB.Client.Net), which NuGet does not serve:
// only the members that MovementController calls, querying a real InfluxDB 1.x server over its HTTP API.
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Globalization;
using System.IO;
using System.Net.Http;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

namespace AdysTech.InfluxDB.Client.Net
{
    public enum TimePrecision
    {
        Milliseconds
    }

    public static class EpochHelper
    {
        public static long ToEpoch(DateTime time, TimePrecision precision)
        {
            // The precision argument is ignored and the result is always whole milliseconds since
            // the Unix epoch, unlike the library, which scales by the precision given.
            return (long) (time.ToUniversalTime() - DateTime.UnixEpoch).TotalMilliseconds;
        }
    }

    public class InfluxSeries
    {
        /// <summary>
        /// One row per point, with a member per column holding its value as a string.
        /// </summary>
        public List<dynamic> Entries = new List<dynamic>();
    }

    public class InfluxDBClient
    {
        private static readonly HttpClient http = new HttpClient();
        private readonly string url;

        public InfluxDBClient(string url, string userName, string password)
        {
            // userName and password are dropped, so queries go out with no credentials, unlike the
            // library client, which sends them to the server for authentication.
            this.url = url.TrimEnd('/');
        }

        public async Task<List<InfluxSeries>> QueryMultiSeriesAsync(string dbName, string query)
        {
            using var response = await http.GetAsync(url + "/query?db=" + Uri.EscapeDataString(dbName) + "&q=" + Uri.EscapeDataString(query));
            var body = await response.Content.ReadAsStringAsync();
            if (!response.IsSuccessStatusCode)
            {
                throw new InvalidOperationException("InfluxDB answered " + (int) response.StatusCode + ": " + body);
            }

            var allSeries = new List<InfluxSeries>();
            foreach (var result in JObject.Load(new JsonTextReader(new StringReader(body)) { DateParseHandling = DateParseHandling.None })["results"])
            {
                if (result["error"] != null)
                {
                    throw new InvalidOperationException("InfluxDB answered: " + result["error"]);
                }
                foreach (var series in result["series"] ?? new JArray())
                {
                    var columns = series["columns"].ToObject<List<string>>();
                    var influxSeries = new InfluxSeries();
                    foreach (var values in series["values"])
                    {
                        IDictionary<string, object> entry = new ExpandoObject();
                        for (var i = 0; i < columns.Count; i++)
                        {
                            entry[columns[i]] = ((JValue) values[i]).ToString(CultureInfo.InvariantCulture);
                        }
                        influxSeries.Entries.Add(entry);
                    }
                    allSeries.Add(influxSeries);
                }
            }
            return allSeries;
        }
    }
}
