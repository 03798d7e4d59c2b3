using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using track.application.Helpers;
using track.application.Models;
using track.domain.Entities;

namespace track
{
    public static partial class Program
    {
        /// <summary>recalc FROM TO [NUMBER ...]: queues a pending recalculation job, as the API would.</summary>
        private static int Recalc(IReadOnlyList<string> args, Settings settings, TextWriter output)
        {
            // FROM and TO are required; any further words are employee numbers.
            if (args.Count < 3)
                throw new UsageException();
            DateTime from = DateArgument(args[1]), to = DateArgument(args[2]);
            var logic = Compose(settings);
            List<EmployeeDto> employees = logic.AuxiliarTables.Employees;
            List<EmployeeDto> chosen = EmployeesByNumber(employees, args.Skip(3), out string unknown);
            // A null list means some number matched no employee; unknown carries it for the
            // message.
            if (chosen == null)
                return Report(false, null, "no employee with number " + unknown, output);
            // With no numbers, only enabled employees are queued. Listed numbers are taken as
            // given, disabled employees included.
            var ids = (args.Count == 3 ? employees.Where(e => e.Enable) : chosen).Select(e => e.IdEmployees).ToList();

            var job = new ApiBackgroundJobDto
            {
                JobType = (int)enums.ApiBackgroundJobType.recalculation,
                Status = (int)enums.ApiBackgroundJobStatus.pending,
                EmployeeIds = string.Join(";", ids),
                StartDate = from,
                EndDate = to,
                CreatedAt = DateTime.Now
            };
            return Report(logic.CrudService.Add(job), "queued job " + job.IdApiBackgroundJob + " for " + ids.Count + " employee(s)", "not queued", output);
        }

        /// <summary>jobs: runs the pending jobs one by one through one gate, printing each outcome.</summary>
        private static int Jobs(Settings settings, TextWriter output)
        {
            var logic = Compose(settings);
            // A missing or non-numeric setting gives a single slot.
            var gate = new RecalcConcurrencyGate(int.TryParse(settings.Get("Recalc:MaxConcurrent"), out int max) ? max : 1);
            int errors = 0, runs = 0;
            while (true)
            {
                // This is the oldest pending job that is not deleted. Its id is kept so the row
                // can be re-read after processing to learn the outcome.
                ApiBackgroundJobDto next = logic.CrudService.GetByFilters<ApiBackgroundJobDto>(
                    new[] { CrudFilter.Equal("Status", (int)enums.ApiBackgroundJobStatus.pending), CrudFilter.Equal("DeletedAt", null) },
                    CrudOrderBy.Ascending("CreatedAt")).FirstOrDefault();
                if (next == null)
                    break;
                ApiBackgroundJobProcessor.ProcessNext(logic, gate);
                ApiBackgroundJobDto job = logic.CrudService.Get<ApiBackgroundJobDto>(next.IdApiBackgroundJob);
                var status = (enums.ApiBackgroundJobStatus)job.Status;
                // A job still pending was not run. Stopping here with 1 avoids looping on the same
                // job forever.
                if (status == enums.ApiBackgroundJobStatus.pending)
                    return Report(false, null, "job " + job.IdApiBackgroundJob + ": left pending (no free recalculation slot)", output);
                runs++;
                if (status == enums.ApiBackgroundJobStatus.error)
                    errors++;
                output.WriteLine("job " + job.IdApiBackgroundJob + " (" + job.StartDate.ToString("yyyy-MM-dd") + " to " + job.EndDate.ToString("yyyy-MM-dd") + "): "
                    + status + (string.IsNullOrEmpty(job.Error) ? "" : ": " + job.Error));
            }
            output.WriteLine(runs == 0 ? "no pending job" : runs + " job(s) run, " + errors + " with error");
            // The exit code is 1 when any job ended in error, even if others succeeded.
            return errors == 0 ? 0 : 1;
        }
    }
}
