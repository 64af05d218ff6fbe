/*
 * Reporting endpoints: a traffic summary over a time window taken from CityDataStore, and an
 * export action that builds a fixed response without touching the store.
 */
using City.Models.Dtos;
using City.Services;
using Microsoft.AspNetCore.Mvc;

namespace City.Controllers;

/// <summary>Отчётность (заглушка).</summary>
[ApiController]
[Route("api/v1/reports")]
public class ReportsController : ControllerBase
{
    private readonly CityDataStore _store;

    public ReportsController(CityDataStore store) => _store = store;

    /// <summary>Сводка по транспортным потокам за период.</summary>
    [HttpGet("traffic/summary")]
    [ProducesResponseType(typeof(TrafficSummaryDto), StatusCodes.Status200OK)]
    public TrafficSummaryDto TrafficSummary([FromQuery] DateTimeOffset? from, [FromQuery] DateTimeOffset? to)
    {
        // Each bound defaults on its own: with neither given the window is the last 24 hours, but
        // giving only to as now minus 3 days leaves from at now minus 1 day, later than to, and
        // both reach the store unchanged.
        var f = from ?? DateTimeOffset.UtcNow.AddDays(-1);
        var t = to ?? DateTimeOffset.UtcNow;
        return _store.GetTrafficSummary(f, t);
    }

    /// <summary>Экспорт отчёта (формат ожидается внешним клиентом).</summary>
    [HttpGet("export")]
    [ProducesResponseType(typeof(ExportStubResponse), StatusCodes.Status200OK)]
    public ExportStubResponse Export([FromQuery] string format = "pdf")
    {
        // The requested format is echoed back as given and DownloadUrl stays null.
        return new ExportStubResponse
        {
            Format = format,
            Message = "В демо-версии экспорт в PDF/Excel не формируется. Подключите хранение и бэкенд отчётов.",
            DownloadUrl = null,
        };
    }
}
