namespace City.Models.Dtos;

/// <summary>Перекрёсток с группами устройств и текущим режимом.</summary>
public class IntersectionDto
{
    public Guid Id { get; set; }
    public string Name { get; set; } = "";
    public IReadOnlyList<string> DeviceGroupIds { get; set; } = [];
    public TrafficMode Mode { get; set; }
}
