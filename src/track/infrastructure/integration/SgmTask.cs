/*
 * Plain data holders for a task entry with work order, date, duration and employee code, plus a
 * nested result and message.
 */
namespace track.infrastructure.integration
{
    public class SgmTask
    {
        public string workOrderId { get; set; }

        public string date { get; set; }

        public string duration { get; set; }
        public string employeeCode { get; set; }
        public SgmTaskResponse responseData { get; set; }
    }

    public class SgmTaskResponse
    {
        public string result { get; set; }

        public string message { get; set; }
    }

}
