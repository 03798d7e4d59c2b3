using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using track.application.Models;
using track.application.Interfaces;
using track.domain.Entities;
using track.infrastructure.logging;

namespace track.application.Helpers
{
    /// <summary>
    /// Processor of the API background jobs: picks one pending job per execution (oldest first), claims it
    /// with an atomic status update and recalculates the referenced period in background. Jobs stuck in
    /// processing for more than <see cref="MaxRunningHours"/> hours are expired so they do not block the
    /// queue forever.
    /// </summary>
    public static class ApiBackgroundJobProcessor
    {
        /// <summary>Hours after which a job still in processing is considered stuck and expired.</summary>
        public const int MaxRunningHours = 6;

        /// <summary>
        /// Claims and runs the next pending recalculation job, when the server has a free recalculation slot.
        /// </summary>
        /// <param name="logic">Logic context of the run (app or integration).</param>
        /// <param name="gate">Concurrency gate shared by all recalculations on the server.</param>
        public static void ProcessNext(ILogicContext logic, RecalcConcurrencyGate gate)
        {
            // Without a context, gate, core or CRUD service, the cycle does nothing.
            if (logic == null || gate == null || logic.Core == null || logic.CrudService == null)
            {
                return;
            }

            try
            {
                // Stale running jobs are marked as error, not returned to pending, before the
                // queue is read.
                ExpireStaleJobs(logic);

                List<ApiBackgroundJobDto> pending = logic.CrudService.GetByFilters<ApiBackgroundJobDto>(
                    new[] { CrudFilter.Equal("Status", (int)enums.ApiBackgroundJobStatus.pending), CrudFilter.Equal("DeletedAt", null) },
                    new[] { CrudOrderBy.Ascending("CreatedAt") });
                // Only the oldest pending job is handled per call. The rest wait for later cycles.
                ApiBackgroundJobDto job = pending?.FirstOrDefault();
                if (job == null || job.IdApiBackgroundJob == Guid.Empty)
                {
                    return;
                }

                // All recalculations (normal or admin) count on the same counter: without a slot the job
                // stays pending and is retried on the next cycle.
                if (!gate.TryEnter())
                {
                    // The job is left untouched, so it is picked again once a slot frees up.
                    AppLog.Log.Info("Deferring API background job " + job.IdApiBackgroundJob + " (" + gate.Active + "/" + gate.MaxConcurrent + " recalc tasks running).");
                    return;
                }

                try
                {
                    // The slot is taken before claiming so that a claimed job always has one. If
                    // the claim is lost, the finally block still releases the slot.
                    if (!TryClaim(logic, job.IdApiBackgroundJob))
                    {
                        // Another execution claimed it first.
                        return;
                    }

                    RunClaimedJob(logic, job);
                }
                finally
                {
                    gate.Exit();
                }
            }
            catch (Exception exc)
            {
                // A failure while expiring or reading the queue only skips this cycle.
                AppLog.Log.Error("API background job cycle failed.", exc);
            }
        }

        /// <summary>
        /// Expires jobs in processing for more than <see cref="MaxRunningHours"/> hours (stuck process).
        /// </summary>
        private static void ExpireStaleJobs(ILogicContext logic)
        {
            // Numbers are formatted culture-invariant.
            logic.ExecuteCustom(
                "UPDATE ApiBackgroundJob SET status = " + ((int)enums.ApiBackgroundJobStatus.error).ToString(CultureInfo.InvariantCulture)
                + ", error = 'The task exceeded the maximum running time.', finishedAt = GETDATE(), updatedAt = GETDATE()"
                + " WHERE deletedAt IS NULL AND status = " + ((int)enums.ApiBackgroundJobStatus.running).ToString(CultureInfo.InvariantCulture)
                + " AND startedAt < DATEADD(hour, -" + MaxRunningHours.ToString(CultureInfo.InvariantCulture) + ", GETDATE())");
        }

        /// <summary>
        /// Atomically moves a pending job to processing; returns false when it was already claimed.
        /// </summary>
        private static bool TryClaim(ILogicContext logic, Guid jobId)
        {
            // Requiring status pending lets only one concurrent caller update the row. The others
            // see 0 affected rows and back off.
            int affected = logic.ExecuteCustom(
                "UPDATE ApiBackgroundJob SET status = " + ((int)enums.ApiBackgroundJobStatus.running).ToString(CultureInfo.InvariantCulture)
                + ", startedAt = GETDATE(), updatedAt = GETDATE()"
                + " WHERE idApiBackgroundJob = '" + jobId.ToString() + "' AND status = " + ((int)enums.ApiBackgroundJobStatus.pending).ToString(CultureInfo.InvariantCulture)
                + " AND deletedAt IS NULL");
            return affected == 1;
        }

        /// <summary>
        /// Runs a claimed recalculation job, marking it done or error; exceptions never propagate to the
        /// caller.
        /// </summary>
        private static void RunClaimedJob(ILogicContext logic, ApiBackgroundJobDto job)
        {
            try
            {
                // Only recalculation jobs are run; any other type ends as error.
                if (job.JobType != (int)enums.ApiBackgroundJobType.recalculation)
                {
                    MarkFinished(logic, job.IdApiBackgroundJob, enums.ApiBackgroundJobStatus.error, "Unsupported job type.");
                    return;
                }

                List<Guid> employeeIds = ParseEmployeeIds(job.EmployeeIds);
                if (employeeIds.Count == 0)
                {
                    MarkFinished(logic, job.IdApiBackgroundJob, enums.ApiBackgroundJobStatus.error, "The job has no employees.");
                    return;
                }

                logic.Core.RecalcData(employeeIds, job.StartDate, job.EndDate, true);
                MarkFinished(logic, job.IdApiBackgroundJob, enums.ApiBackgroundJobStatus.done, string.Empty);
                AppLog.Log.Info("API background job " + job.IdApiBackgroundJob + " finished.");
            }
            catch (Exception exc)
            {
                AppLog.Log.Error("API background job " + job.IdApiBackgroundJob + " failed.", exc);
                MarkFinished(logic, job.IdApiBackgroundJob, enums.ApiBackgroundJobStatus.error, TrimError(exc.Message));
            }
        }

        /// <summary>
        /// Marks a job as done or error, recording the result.
        /// </summary>
        private static void MarkFinished(ILogicContext logic, Guid jobId, enums.ApiBackgroundJobStatus status, string error)
        {
            // Numbers are formatted culture-invariant; error text is quote-escaped.
            var escapedError = (error ?? string.Empty).Replace("'", "''");
            // The text is cut to 2000 characters after quotes are doubled; a cut through a doubled
            // quote drops its first half too, so no quote is left alone to end the text.
            if (escapedError.Length > 2000)
            {
                escapedError = escapedError.Substring(0, 2000);
                if ((escapedError.Length - escapedError.TrimEnd('\'').Length) % 2 == 1)
                {
                    escapedError = escapedError.Substring(0, 1999);
                }
            }
            // Requiring status running means a job expired meanwhile by ExpireStaleJobs keeps its
            // error and is not overwritten as done.
            logic.ExecuteCustom(
                "UPDATE ApiBackgroundJob SET status = " + ((int)status).ToString(CultureInfo.InvariantCulture)
                + ", error = '" + escapedError + "', finishedAt = GETDATE(), updatedAt = GETDATE()"
                + " WHERE idApiBackgroundJob = '" + jobId.ToString() + "' AND status = " + ((int)enums.ApiBackgroundJobStatus.running).ToString(CultureInfo.InvariantCulture)
                + " AND deletedAt IS NULL");
        }

        /// <summary>
        /// Employee ids parsed from a semicolon-separated list, with duplicates and empty entries removed.
        /// </summary>
        private static List<Guid> ParseEmployeeIds(string employeeIds)
        {
            var result = new List<Guid>();
            if (string.IsNullOrWhiteSpace(employeeIds))
            {
                return result;
            }

            // Entries are trimmed, and unparsable or empty-guid entries are skipped. First-seen
            // order is kept, so "a; ;a;b" gives two ids.
            foreach (string part in employeeIds.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                if (Guid.TryParse(part.Trim(), out Guid id) && id != Guid.Empty && !result.Contains(id))
                {
                    result.Add(id);
                }
            }
            return result;
        }

        /// <summary>
        /// Message that fits the ApiBackgroundJob.error column.
        /// </summary>
        private static string TrimError(string message)
        {
            // An empty message is replaced so the stored error is never blank.
            if (string.IsNullOrWhiteSpace(message))
            {
                return "The task failed.";
            }
            return message.Length > 2000 ? message.Substring(0, 2000) : message;
        }
    }
}
