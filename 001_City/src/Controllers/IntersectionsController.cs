/*
 * Thin HTTP layer over CityDataStore for intersections: listing them, reading phase plans per
 * intersection, and changing the traffic mode, with no logic beyond mapping the store's result to
 * a status code.
 */
using City.Models;
using City.Models.Dtos;
using City.Services;
using Microsoft.AspNetCore.Mvc;

namespace City.Controllers;

/// <summary>Управление перекрёстками и режимами светофоров (заглушка).</summary>
[ApiController]
[Route("api/v1/intersections")]
public class IntersectionsController : ControllerBase
{
    private readonly CityDataStore _store;

    public IntersectionsController(CityDataStore store) => _store = store;

    /// <summary>Список перекрёстков с группами устройств и текущим режимом.</summary>
    [HttpGet]
    [ProducesResponseType(typeof(IReadOnlyList<IntersectionDto>), StatusCodes.Status200OK)]
    public IReadOnlyList<IntersectionDto> List() => _store.GetIntersections();

    /// <summary>Планы фаз для выбранного перекрёстка.</summary>
    [HttpGet("{id:guid}/plans")]
    [ProducesResponseType(typeof(IReadOnlyList<PhasePlanDto>), StatusCodes.Status200OK)]
    public IReadOnlyList<PhasePlanDto> Plans(Guid id) => _store.GetPlans(id);

    /// <summary>Установить режим светофора на перекрёстке.</summary>
    [HttpPut("{id:guid}/mode")]
    [ProducesResponseType(StatusCodes.Status204NoContent)]
    [ProducesResponseType(StatusCodes.Status404NotFound)]
    public IActionResult SetMode(Guid id, [FromBody] SetTrafficModeRequest body)
    {
        // SetMode reporting false for an unknown id becomes 404; an id that is not a GUID never
        // matches the route constraint and ends in 404 from routing instead.
        if (!_store.SetMode(id, body.Mode))
            return NotFound();
        return NoContent();
    }
}
