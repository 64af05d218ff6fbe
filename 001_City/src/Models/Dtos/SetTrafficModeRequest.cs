namespace City.Models.Dtos;

/// <summary>Новый режим светофора.</summary>
public class SetTrafficModeRequest
{
    public TrafficMode Mode { get; set; }
}
