using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using track.application.Dtos.Helpers;
using track.application.Interfaces;
using track.domain.Entities;

namespace track.application.Logic
{
    /// <summary>
    /// The portal's parameters: each property of ParameterSettings is read from the Parameters row
    /// of the same name, its value, else its default value.
    /// </summary>
    public class Parameters
    {
        private readonly ILogicContext _logic;

        public Parameters(ILogicContext logic)
        {
            _logic = logic;
        }

        public ParameterSettings ParametersDto { get; set; } = new ParameterSettings();

        /// <summary>Reloads the settings from the database of the logic context.</summary>
        public void Load()
        {
            LoadParameters(this, _logic.CrudService.GetAll<ParameterDto>().ToList());
        }

        /// <summary>
        /// Fills target's settings from the rows by name (case-insensitive). A row whose text does
        /// not convert, or a setting with no row, keeps the setting's default.
        /// </summary>
        public void LoadParameters(Parameters target, List<ParameterDto> rows)
        {
            var settings = new ParameterSettings();
            var byName = rows.Where(row => row.DeletedAt == null && !string.IsNullOrEmpty(row.Name))
                .GroupBy(row => row.Name, StringComparer.OrdinalIgnoreCase)
                .ToDictionary(group => group.Key, group => group.First(), StringComparer.OrdinalIgnoreCase);
            foreach (PropertyInfo property in typeof(ParameterSettings).GetProperties(BindingFlags.Instance | BindingFlags.Public))
            {
                if (!property.CanWrite || !byName.TryGetValue(property.Name, out ParameterDto row)) continue;
                string text = string.IsNullOrWhiteSpace(row.Value) ? row.DefaultValue : row.Value;
                if (TryConvert(text, property.PropertyType, out object value))
                    property.SetValue(settings, value);
            }
            target.ParametersDto = settings;
        }

        private static bool TryConvert(string text, Type type, out object value)
        {
            value = null;
            if (text == null) return false;
            text = text.Trim();
            Type target = Nullable.GetUnderlyingType(type) ?? type;
            try
            {
                if (target == typeof(string)) value = text;
                else if (target == typeof(bool)) value = text == "1" || (text != "0" && bool.Parse(text));
                else if (target == typeof(Guid)) value = Guid.Parse(text);
                else if (target == typeof(DateTime)) value = DateTime.Parse(text, CultureInfo.InvariantCulture);
                else value = Convert.ChangeType(text.Replace(',', '.'), target, CultureInfo.InvariantCulture);
                return true;
            }
            catch (FormatException)
            {
                return false;
            }
        }
    }
}
