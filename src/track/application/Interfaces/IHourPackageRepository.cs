using System;
using System.Collections.Generic;
using track.domain.Entities;

namespace track.application.Interfaces
{
    public interface IHourPackageRepository
    {
        List<HourPackageResumeDto> GetHourPackageResumeListDto(List<Guid> idEmployees, DateTime startDate, DateTime endDate);
    }
}
