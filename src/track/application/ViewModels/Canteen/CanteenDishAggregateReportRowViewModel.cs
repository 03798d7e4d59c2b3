namespace track.application.ViewModels.Canteen
{
    /// <summary>How many reservations one plate has on one day; date and weekday as shown.</summary>
    public class CanteenDishAggregateReportRowViewModel
    {
        public string Plate { get; set; }

        public string DateDisplay { get; set; }

        public string WeekDay { get; set; }

        public int Total { get; set; }
    }
}
