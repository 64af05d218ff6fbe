namespace City.Models.Dtos;

/// <summary>Активная тревога: устройство в неисправности или без связи.</summary>
public class AlarmDto
{
    public string DeviceId { get; set; } = "";
    public HealthState State { get; set; }
}
