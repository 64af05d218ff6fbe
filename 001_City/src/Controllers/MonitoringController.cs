/*
 * Read-only monitoring endpoints that pass straight through to CityDataStore for device statuses,
 * the event log and active alarms. The take query parameter for events defaults to 100 and is
 * forwarded unchanged, including zero or negative values, so any bounding of the list happens in
 * the store.
 */
using City.Models.Dtos;
using City.Services;
using Microsoft.AspNetCore.Mvc;

namespace City.Controllers;

/// <summary>Диагностика и мониторинг (заглушка).</summary>
[ApiController]
[Route("api/v1/monitoring")]
public class MonitoringController : ControllerBase
{
    private readonly CityDataStore _store;

    public MonitoringController(CityDataStore store) => _store = store;

    /// <summary>Связь/нормальная/неисправность по устройствам.</summary>
    [HttpGet("devices/status")]
    [ProducesResponseType(typeof(IReadOnlyList<DeviceStatusDto>), StatusCodes.Status200OK)]
    public IReadOnlyList<DeviceStatusDto> DeviceStatus() => _store.GetDeviceStatuses();

    /// <summary>Хронология событий.</summary>
    [HttpGet("events")]
    [ProducesResponseType(typeof(IReadOnlyList<EventLogEntryDto>), StatusCodes.Status200OK)]
    public IReadOnlyList<EventLogEntryDto> Events([FromQuery] int take = 100) => _store.GetEvents(take);

    /// <summary>Активные тревоги.</summary>
    [HttpGet("alarms")]
    [ProducesResponseType(typeof(IReadOnlyList<AlarmDto>), StatusCodes.Status200OK)]
    public IReadOnlyList<AlarmDto> Alarms() => _store.GetAlarms();
}
