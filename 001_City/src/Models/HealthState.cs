namespace City.Models;

/// <summary>Статус устройства по данным мониторинга.</summary>
public enum HealthState
{
    /// <summary>
    /// Ok is 0, so an unset HealthState reads as Ok.
    /// </summary>
    Ok,
    Warning,
    Error,
    Offline
}
