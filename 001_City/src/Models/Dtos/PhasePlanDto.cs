/*
 * A named phase plan tied to one intersection by its Id.
 */
namespace City.Models.Dtos;

/// <summary>План фаз перекрёстка.</summary>
public class PhasePlanDto
{
    public Guid IntersectionId { get; set; }
    public string Name { get; set; } = "";
}
