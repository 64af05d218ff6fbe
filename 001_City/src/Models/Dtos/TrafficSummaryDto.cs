namespace City.Models.Dtos;

/// <summary>Сводка по транспортным потокам за период.</summary>
public class TrafficSummaryDto
{
    public DateTimeOffset From { get; set; }
    public DateTimeOffset To { get; set; }
    public long TotalVehicles { get; set; }
}
