/*
 * Scenario endpoints over CityDataStore: reading the scenario tree, adding a scenario from a name
 * and rule, and binding a scenario to device groups.
 */
using City.Models.Dtos;
using City.Services;
using Microsoft.AspNetCore.Mvc;

namespace City.Controllers;

/// <summary>Сценарии (заглушка).</summary>
[ApiController]
[Route("api/v1/scenarios")]
public class ScenariosController : ControllerBase
{
    private readonly CityDataStore _store;

    public ScenariosController(CityDataStore store) => _store = store;

    /// <summary>Иерархия сценариев.</summary>
    [HttpGet("tree")]
    [ProducesResponseType(typeof(ScenarioNodeDto), StatusCodes.Status200OK)]
    public ScenarioNodeDto Tree() => _store.GetScenarioTree();

    /// <summary>Создать сценарий (заглушка без персистентности).</summary>
    [HttpPost]
    [ProducesResponseType(StatusCodes.Status201Created)]
    public IActionResult Create([FromBody] CreateScenarioRequest body)
    {
        _store.AddScenario(body.Name, body.Rule);
        // The 201 response points its Location at the Tree action with no route values and carries
        // no body.
        return CreatedAtAction(nameof(Tree), null);
    }

    /// <summary>Привязать сценарий к группам устройств.</summary>
    [HttpPut("{id}/assign")]
    [ProducesResponseType(StatusCodes.Status204NoContent)]
    public IActionResult Assign(string id, [FromBody] AssignScenarioRequest body)
    {
        // Unlike the GUID-constrained routes in other controllers, id here is any string, and 204
        // is returned whatever the store does with it.
        _store.AssignToGroups(id, body.DeviceGroupIds);
        return NoContent();
    }
}
