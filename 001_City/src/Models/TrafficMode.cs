namespace City.Models;

/// <summary>Режим работы светофора (server-authoritative).</summary>
public enum TrafficMode
{
    /// <summary>
    /// Adaptive is 0, so a default TrafficMode is Adaptive.
    /// </summary>
    Adaptive,
    Manual,
    Coordinated
}
