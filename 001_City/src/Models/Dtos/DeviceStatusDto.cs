namespace City.Models.Dtos;

/// <summary>Состояние устройства по данным мониторинга.</summary>
public class DeviceStatusDto
{
    public string DeviceId { get; set; } = "";
    public Guid IntersectionId { get; set; }
    public HealthState State { get; set; }
}
