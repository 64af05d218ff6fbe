namespace City.Models.Dtos;

/// <summary>Группы устройств для сценария.</summary>
public class AssignScenarioRequest
{
    public IReadOnlyList<string> DeviceGroupIds { get; set; } = [];
}
