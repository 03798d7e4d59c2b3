using System;
using System.Globalization;
using System.Linq;
using track.application.Dtos.Helpers;
using track.domain.Entities;

namespace track.application.Logic
{
    public partial class Core
    {
        /// <summary>The settings as they apply to the employee: the portal's hour-package caps.</summary>
        public EmployeeParameterSettings GetEmployeeParametersDto(EmployeeDto employee)
        {
            ParameterSettings parameters = _logic.Parameters.ParametersDto;
            return new EmployeeParameterSettings
            {
                HourPackageMaxMonthPass = parameters.HourPackageMaxMonthPass,
                HourPackageMaxQuarterPass = parameters.HourPackageMaxQuarterPass,
                HourPackageYearTransitionMinutes = parameters.HourPackageYearTransitionMinutes
            };
        }

        /// <summary>
        /// The id of the first active zone of the employee whose circle (its "latitude,longitude"
        /// coordinates and radius in metres) holds the point, or "" when none does (or the input is
        /// not a point). show_only_if_exists changes nothing: the answer is a zone or "" either way.
        /// </summary>
        public string CheckActualEmployeeZone(string idEmployee, string latitude, string longitude, bool show_only_if_exists)
        {
            if (!Guid.TryParse(idEmployee, out Guid id) || !TryParseNumber(latitude, out double lat) || !TryParseNumber(longitude, out double lon))
                return string.Empty;
            foreach (ZoneDto zone in _logic.CrudService.GetByColumn<ZoneDto>(id, "IdEmployees").Where(x => x.Active))
            {
                string[] center = (zone.Coordinates ?? string.Empty).Split(new[] { ',', ';', ' ' }, StringSplitOptions.RemoveEmptyEntries);
                if (center.Length == 2 && TryParseNumber(center[0], out double zoneLat) && TryParseNumber(center[1], out double zoneLon)
                    && TryParseNumber(zone.Radius, out double radius) && DistanceInMetres(lat, lon, zoneLat, zoneLon) <= radius)
                    return zone.IdZones.ToString();
            }
            return string.Empty;
        }

        /// <summary>A decimal number with a point or a comma.</summary>
        private static bool TryParseNumber(string text, out double value)
        {
            return double.TryParse((text ?? string.Empty).Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value);
        }

        /// <summary>The great-circle (haversine) distance between two points in degrees.</summary>
        private static double DistanceInMetres(double lat1, double lon1, double lat2, double lon2)
        {
            double dLat = (lat2 - lat1) * Math.PI / 180, dLon = (lon2 - lon1) * Math.PI / 180;
            double a = Math.Pow(Math.Sin(dLat / 2), 2) + Math.Cos(lat1 * Math.PI / 180) * Math.Cos(lat2 * Math.PI / 180) * Math.Pow(Math.Sin(dLon / 2), 2);
            return 2 * 6371000 * Math.Asin(Math.Sqrt(a));
        }
    }
}
