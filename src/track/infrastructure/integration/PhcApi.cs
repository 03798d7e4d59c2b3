/*
 * Talks to a PHC HTTP API to read employees, overtime, vacations and absences as raw JSON, and to
 * create or update overtime, vacation and absence records. One HttpClient serves every call; the
 * constructor gives it the base address, a one-minute timeout and a Basic Authorization header.
 * Get methods return the response body on success and an empty string otherwise. Add and Update
 * methods build a JSON body by string concatenation, using JsonText and JsonNumber to quote or
 * check values, then POST or PUT it and return whether the status was a success. Their send
 * failures are logged and returned as false.
 */
using Newtonsoft.Json;
using System;
using System.Globalization;
using System.Net.Http;
using System.Text;
using System.Threading.Tasks;

namespace track.infrastructure.integration
{
    public class PhcApi
    {
        /// <summary>
        /// Supplies the Log that the Add and Update methods use to record send failures.
        /// </summary>
        private readonly track.application.Interfaces.ILogicContext _logic;
        private readonly string _url;
        /// <summary>
        /// Created once per instance and reused for all requests, so the default headers set in the
        /// constructor apply to every call.
        /// </summary>
        private readonly HttpClient client;
        /// <summary>
        /// Created at field initialisation, before the constructor body runs, and handed to the
        /// HttpClient there.
        /// </summary>
        private readonly HttpMessageHandler handler = new HttpClientHandler();

        public PhcApi(track.application.Interfaces.ILogicContext logic, string url, string login, string password)
        {
            _logic = logic;
            _url = url;
            // Relative paths such as api/Employee are resolved against BaseAddress, and without a
            // trailing slash the last path segment would be replaced. A base ending in /phc would
            // then send requests to /api/Employee instead of /phc/api/Employee. A null url throws
            // here.
            if (!_url.EndsWith("/"))
            {
                _url += "/";
            }

            client = new HttpClient(handler)
            {
                BaseAddress = new Uri(_url),
                Timeout = new TimeSpan(0, 1, 0)
            };
            client.DefaultRequestHeaders.Add("ContentType", "application/json");
            // Basic authentication: login and password are joined with a colon, UTF-8 encoded and
            // Base64 encoded. The result is sent in the Authorization header of every request.
            var byteArray = Encoding.UTF8.GetBytes(login + ":" + password);
            var passwordEncoded = Convert.ToBase64String(byteArray);
            client.DefaultRequestHeaders.Add("Authorization", "Basic " + passwordEncoded);
        }

        /// <summary>
        /// Sends a GET to api/AbsenceType as a probe and returns whether the status was a success
        /// code. Exceptions from the request, such as a timeout or an unreachable host, are not
        /// caught here and reach the caller.
        /// </summary>
        public async Task<bool> TestConnectionAsync()
        {
            HttpResponseMessage response = await client.GetAsync("api/AbsenceType");
            if (response.IsSuccessStatusCode)
            {
                // The body is read and discarded; only the status code decides the result.
                await response.Content.ReadAsStringAsync();
            }

            return response.IsSuccessStatusCode;
        }

        /// <summary>
        /// Returns the raw JSON body from api/Employee, or an empty string for a non-success
        /// status. Exceptions from the request propagate to the caller.
        /// </summary>
        public async Task<string> GetEmployees()
        {
            HttpResponseMessage response = await client.GetAsync("api/Employee");
            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsStringAsync();
            }
            else
                return "";
        }

        /// <summary>
        /// Same pattern as GetEmployees, against api/OverTime.
        /// </summary>
        public async Task<string> GetAllExtraHours()
        {
            HttpResponseMessage response = await client.GetAsync("api/OverTime");
            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsStringAsync();
            }
            else
                return "";
        }

        /// <summary>
        /// Creates an overtime record with a POST to api/OverTime. Text values go through JsonText,
        /// the code and employee number through JsonNumber, and fields such as obs, ousrinis,
        /// usrinis and ntipo are constants. Returns whether the status was a success. Any
        /// exception, including a FormatException from JsonNumber, is logged and yields false.
        /// </summary>
        public async Task<bool> AddExtraHours(string id, string empName, DateTime date, string emplNumb, string typeEhCode, string typeEhDesc,
               decimal quantity, decimal factor)
        {
            try
            {
                // decimal.ToString uses the current culture, so the comma is swapped for a dot to
                // keep a valid JSON number: 1.5 printed as 1,5 under a comma-decimal culture is
                // sent as 1.5. The date gets seven fractional digits and a literal +00:00 suffix,
                // and the DateTime is not converted to UTC before formatting.
                var json = $@"{{ ""factor"": {factor.ToString().Replace(",", ".")},"
                + @"""obs"": ""time.track"","
                + $@"""horas"": {quantity.ToString().Replace(",", ".")},"
                + $@"""tipohora"": {JsonText(typeEhDesc)},"
                + @"""ousrinis"": ""ADM"","
                + @"""usrinis"": ""ADM"","
                + $@"""hshecod"": {JsonNumber(typeEhCode)},"
                + @"""ntipo"": 1,"
                + $@"""no"": {JsonNumber(emplNumb)},"
                + @"""ntipo1"": ""Horas Extraordinárias"","
                + $@"""data"": ""{date:yyyy-MM-ddTHH:mm:ss.fffffff+00:00}"","
                + $@"""nome"": {JsonText(empName)},"
                + $@"""hsstamp"": {JsonText(id)}}}";
                var httpContent = new StringContent(json, Encoding.UTF8, "application/json");
                // ConfigureAwait(false) lets the continuation run without returning to the
                // caller's synchronization context.
                var rawMessage = await client.PostAsync("api/OverTime", httpContent).ConfigureAwait(false);
                // The response body is read and discarded before the status is checked.
                await rawMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
                return rawMessage.IsSuccessStatusCode;
            }
            catch (Exception ex)
            {
                _logic.Log.Error("Error sending to the PHC API.", ex);
            }

            return false;
        }

        /// <summary>
        /// Builds the same body as AddExtraHours, with the same id in hsstamp, and differs only in
        /// sending it with PUT instead of POST.
        /// </summary>
        public async Task<bool> UpdateExtraHours(string id, string empName, DateTime date, string emplNumb, string typeEhCode, string typeEhDesc,
               decimal quantity, decimal factor)
        {
            try
            {
                var json = $@"{{ ""factor"": {factor.ToString().Replace(",", ".")},"
                + @"""obs"": ""time.track"","
                + $@"""horas"": {quantity.ToString().Replace(",", ".")},"
                + $@"""tipohora"": {JsonText(typeEhDesc)},"
                + @"""ousrinis"": ""ADM"","
                + @"""usrinis"": ""ADM"","
                + $@"""hshecod"": {JsonNumber(typeEhCode)},"
                + @"""ntipo"": 1,"
                + $@"""no"": {JsonNumber(emplNumb)},"
                + @"""ntipo1"": ""Horas Extraordinárias"","
                + $@"""data"": ""{date:yyyy-MM-ddTHH:mm:ss.fffffff+00:00}"","
                + $@"""nome"": {JsonText(empName)},"
                + $@"""hsstamp"": {JsonText(id)}}}";
                var httpContent = new StringContent(json, Encoding.UTF8, "application/json");
                var rawMessage = await client.PutAsync("api/OverTime", httpContent).ConfigureAwait(false);
                await rawMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
                return rawMessage.IsSuccessStatusCode;
            }
            catch (Exception ex)
            {
                _logic.Log.Error("Error sending to the PHC API.", ex);
            }

            return false;
        }

        /// <summary>
        /// Same pattern as GetEmployees, against api/Vacations.
        /// </summary>
        public async Task<string> GetAllVacations()
        {
            HttpResponseMessage response = await client.GetAsync("api/Vacations");
            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsStringAsync();
            }
            else
                return "";
        }

        /// <summary>
        /// Creates a vacation record with a POST to api/Vacations. pano, ano and pmes all come from
        /// startDate, dias is numbDays as given, and fechado is always true. Here no is written
        /// with JsonText, so the employee number goes out as a JSON string rather than a bare
        /// number.
        /// </summary>
        public async Task<bool> AddVacations(string id, DateTime startDate, DateTime endDate, string emplNumb, int numbDays)
        {
            try
            {
                // Example: a start date in March with numbDays 5 gives pano and ano set to its
                // year, pmes 3 and dias 5. datai and dataf carry the start and end dates in the
                // same format as the overtime date.
                var json =
            $@"{{ ""ousrinis"": ""ADM"","
           + @"""usrinis"": ""ADM"","
           + @"""obs"": ""time.track"","
           + @"""fechado"": true,"
           + $@"""pano"": {startDate.Year},"
           + $@"""pmes"": {startDate.Month},"
           + $@"""dias"": {numbDays},"
           + $@"""ano"": {startDate.Year},"
           + $@"""dataf"": ""{endDate:yyyy-MM-ddTHH:mm:ss.fffffff+00:00}"","
           + $@"""datai"": ""{startDate:yyyy-MM-ddTHH:mm:ss.fffffff+00:00}"","
           + $@"""no"": {JsonText(emplNumb)},"
           + $@"""fpstamp"": {JsonText(id)}}}";
                var httpContent = new StringContent(json, Encoding.UTF8, "application/json");
                var rawMessage = await client.PostAsync("api/Vacations", httpContent).ConfigureAwait(false);
                await rawMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
                return rawMessage.IsSuccessStatusCode;
            }
            catch (Exception ex)
            {
                _logic.Log.Error("Error sending to the PHC API.", ex);
            }

            return false;
        }

        /// <summary>
        /// Same body as AddVacations, sent with PUT; any exception is logged and returns false.
        /// </summary>
        public async Task<bool> UpdateVacations(string id, DateTime startDate, DateTime endDate, string emplNumb, int numbDays)
        {
            try
            {
                var json =
                     $@"{{ ""ousrinis"": ""ADM"","
                + @"""usrinis"": ""ADM"","
                + @"""obs"": ""time.track"","
                + @"""fechado"": true,"
                + $@"""pano"": {startDate.Year},"
                + $@"""pmes"": {startDate.Month},"
                + $@"""dias"": {numbDays},"
                + $@"""ano"": {startDate.Year},"
                + $@"""dataf"": ""{endDate:yyyy-MM-ddTHH:mm:ss.fffffff+00:00}"","
                + $@"""datai"": ""{startDate:yyyy-MM-ddTHH:mm:ss.fffffff+00:00}"","
                + $@"""no"": {JsonText(emplNumb)},"
                + $@"""fpstamp"": {JsonText(id)}}}";
                var httpContent = new StringContent(json, Encoding.UTF8, "application/json");
                var rawMessage = await client.PutAsync("api/Vacations", httpContent).ConfigureAwait(false);
                await rawMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
                return rawMessage.IsSuccessStatusCode;
            }
            catch (Exception ex)
            {
                _logic.Log.Error("Error sending to the PHC API.", ex);
            }

            return false;
        }

        /// <summary>
        /// Same pattern as GetEmployees, against api/Absence.
        /// </summary>
        public async Task<string> GetAllAbsences()
        {
            HttpResponseMessage response = await client.GetAsync("api/Absence");
            if (response.IsSuccessStatusCode)
            {
                return await response.Content.ReadAsStringAsync();
            }
            else
                return "";
        }

        /// <summary>
        /// Creates an absence record with a POST to api/Absence. idReason and emplNumb must parse
        /// as numbers, or JsonNumber throws and the catch turns that into a logged false. The three
        /// flags fill refe, just and desconta, while ocorrencia and ntipo are fixed at 1 and 2.
        /// </summary>
        public async Task<bool> AddAbsences(string id, string empName, DateTime date, string emplNumb, bool descontaVenc, bool absenceJustified,
            bool discontaSubsidioRefe, int numbDays, string idReason, string nameReason, string horasfalta)
        {
            try
            {
                // The month is written twice, fmes as the quoted text "3" and nfmes as the number
                // 3 for a March date. bool.ToString gives True or False, lowered here to the JSON
                // literals true and false.
                var json =
                          @"{ ""ousrinis"": ""ADM"","
                     + @"""usrinis"": ""ADM"","
                     + @"""anabsen"": true,"
                     + $@"""fano"": {date.Year},"
                     + $@"""fmes"": ""{date.Month}"","
                     + $@"""nfmes"": {date.Month},"
                     + $@"""tydescricao"": {JsonText(nameReason)},"
                     + $@"""tyfalta"": {JsonNumber(idReason)},"
                     + @"""ocorrencia"": 1,"
                     + $@"""fdia"": {numbDays},"
                     + $@"""refe"": {discontaSubsidioRefe.ToString().ToLower()},"
                     + $@"""just"": {absenceJustified.ToString().ToLower()},"
                     + $@"""desconta"": {descontaVenc.ToString().ToLower()},"
                     + @"""obs"": ""time.track"","
                     + @"""ntipo"": 2,"
                     + $@"""no"": {JsonNumber(emplNumb)},"
                     + @"""ntipo1"": ""Faltas"","
                     + $@"""data"": ""{date:yyyy-MM-ddTHH:mm:ss.fffffff+00:00}"","
                     + $@"""nome"": {JsonText(empName)},"
                     + $@"""hsstamp"": {JsonText(id)}}}";
                var httpContent = new StringContent(json, Encoding.UTF8, "application/json");
                var rawMessage = await client.PostAsync("api/Absence", httpContent).ConfigureAwait(false);
                await rawMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
                return rawMessage.IsSuccessStatusCode;
            }
            catch (Exception ex)
            {
                _logic.Log.Error("Error sending to the PHC API.", ex);
            }

            return false;
        }

        /// <summary>
        /// Same body as AddAbsences, sent with PUT to api/Absence.
        /// </summary>
        public async Task<bool> UpdateAbsences(string id, string empName, DateTime date, string emplNumb, bool descontaVenc, bool absenceJustified,
    bool discontaSubsidioRefe, int numbDays, string idReason, string nameReason, string horasfalta)
        {
            try
            {
                var json =
                          @"{ ""ousrinis"": ""ADM"","
                     + @"""usrinis"": ""ADM"","
                     + @"""anabsen"": true,"
                     + $@"""fano"": {date.Year},"
                     + $@"""fmes"": ""{date.Month}"","
                     + $@"""nfmes"": {date.Month},"
                     + $@"""tydescricao"": {JsonText(nameReason)},"
                     + $@"""tyfalta"": {JsonNumber(idReason)},"
                     + @"""ocorrencia"": 1,"
                     + $@"""fdia"": {numbDays},"
                     + $@"""refe"": {discontaSubsidioRefe.ToString().ToLower()},"
                     + $@"""just"": {absenceJustified.ToString().ToLower()},"
                     + $@"""desconta"": {descontaVenc.ToString().ToLower()},"
                     + @"""obs"": ""time.track"","
                     + @"""ntipo"": 2,"
                     + $@"""no"": {JsonNumber(emplNumb)},"
                     + @"""ntipo1"": ""Faltas"","
                     + $@"""data"": ""{date:yyyy-MM-ddTHH:mm:ss.fffffff+00:00}"","
                     + $@"""nome"": {JsonText(empName)},"
                     + $@"""hsstamp"": {JsonText(id)}}}";
                var httpContent = new StringContent(json, Encoding.UTF8, "application/json");
                var rawMessage = await client.PutAsync("api/Absence", httpContent).ConfigureAwait(false);
                await rawMessage.Content.ReadAsStringAsync().ConfigureAwait(false);
                return rawMessage.IsSuccessStatusCode;
            }
            catch (Exception ex)
            {
                _logic.Log.Error("Error sending to the PHC API.", ex);
            }

            return false;
        }

        /// <summary>
        /// Produces a complete JSON string literal, surrounding quotes included, with quotes,
        /// backslashes and control characters escaped. Null is treated as empty text.
        /// </summary>
        private static string JsonText(string value)
        {
            return JsonConvert.ToString(value ?? string.Empty);
        }

        /// <summary>
        /// Checks that value parses as an invariant-culture floating-point number and returns the
        /// trimmed text, which goes into the JSON without quotes. ' 42 ' becomes 42, while '12a' or
        /// an empty value throws FormatException.
        /// </summary>
        private static string JsonNumber(string value)
        {
            var text = (value ?? string.Empty).Trim();
            if (!double.TryParse(text, NumberStyles.Float, CultureInfo.InvariantCulture, out _))
            {
                throw new FormatException("Invalid numeric value.");
            }

            return text;
        }

        /// <summary>
        /// Property bag for employee records, in the same lowercase field style as the JSON keys;
        /// the numeric fields are int and the dates are kept as strings.
        /// </summary>
        public class Employee
        {
            public string tlmvl { get; set; }
            public string email { get; set; }
            public string tele { get; set; }
            public string nacnat { get; set; }
            public string codpost { get; set; }
            public int nhabil { get; set; }
            public int nacionali { get; set; }
            public int sscodigo { get; set; }
            public string ncont { get; set; }
            public string imagem { get; set; }
            public string bilocal { get; set; }
            public string bidata { get; set; }
            public string bino { get; set; }
            public string sexo { get; set; }
            public string dataadm { get; set; }
            public string nasc { get; set; }
            public string morada { get; set; }
            public int no { get; set; }
            public string nome { get; set; }
            public string pestamp { get; set; }
            public string status { get; set; }
        }
        
         /// <summary>
         /// Mirrors the overtime body built in AddExtraHours key for key, with factor and horas as
         /// double and data as a string.
         /// </summary>
         public class OverTime
        {
            public double factor { get; set; }
            public string obs { get; set; }
            public double horas { get; set; }
            public string tipohora { get; set; }
            public string ousrinis { get; set; }
            public string usrinis { get; set; }
            public int hshecod { get; set; }
            public int ntipo { get; set; }
            public int no { get; set; }
            public string ntipo1 { get; set; }
            public string data { get; set; }
            public string nome { get; set; }
            public string hsstamp { get; set; }
        }

        /// <summary>
        /// Mirrors the absence body built in AddAbsences key for key, with data typed as DateTime.
        /// </summary>
        public class Absence
        {
            public string ousrinis { get; set; }
            public string usrinis { get; set; }
            public bool anabsen { get; set; }
            public int fano { get; set; }
            public string fmes { get; set; }
            public int nfmes { get; set; }
            public string tydescricao { get; set; }
            public int tyfalta { get; set; }
            public int ocorrencia { get; set; }
            public int fdia { get; set; }
            public bool refe { get; set; }
            public bool just { get; set; }
            public bool desconta { get; set; }
            public string obs { get; set; }
            public int ntipo { get; set; }
            public int no { get; set; }
            public string ntipo1 { get; set; }
            public DateTime data { get; set; }
            public string nome { get; set; }
            public string hsstamp { get; set; }
        }

        /// <summary>
        /// Mirrors the vacation body built in AddVacations key for key, with datai and dataf typed
        /// as DateTime.
        /// </summary>
        public class Vacation
        {
            public string ousrinis { get; set; }
            public string usrinis { get; set; }
            public string obs { get; set; }
            public bool fechado { get; set; }
            public int pano { get; set; }
            public int pmes { get; set; }
            public int dias { get; set; }
            public string ano { get; set; }
            public DateTime dataf { get; set; }
            public DateTime datai { get; set; }
            public int no { get; set; }
            public string fpstamp { get; set; }
        }
    }
}
