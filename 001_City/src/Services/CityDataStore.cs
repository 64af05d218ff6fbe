/*
 * Holds a small demo city in memory, seeded once by the constructor and shared as one instance.
 * Every public method that touches the data takes the single _lock. Intersections, signs and the
 * scenario tree are returned as copies, while plans, devices and events come back as new lists of
 * the stored objects. Writers that look an item up by id return false, or do nothing, when it is
 * absent.
 */
using City.Models;
using City.Models.Dtos;

namespace City.Services;

/// <summary>Демо-хранилище в памяти: небольшой город, заполняемый при старте.</summary>
public class CityDataStore
{
    private readonly object _lock = new();
    private readonly List<IntersectionDto> _intersections = [];
    private readonly List<PhasePlanDto> _plans = [];
    private readonly List<DeviceStatusDto> _devices = [];
    private readonly List<EventLogEntryDto> _events = [];
    /// <summary>
    /// Each intersection gets 72 rows, one per whole UTC hour before startup. The count 200 + (h *
    /// 37 + i * 53) % 400 stays in 200..599; for example, i = 0 and h = 1 gives 237.
    /// </summary>
    private readonly List<(Guid IntersectionId, DateTimeOffset Hour, int Vehicles)> _counts = [];
    private readonly List<VariableSignDto> _signs = [];
    private readonly ScenarioNodeDto _scenarios;
    private int _nextScenario = 1;

    public CityDataStore()
    {
        var now = DateTimeOffset.UtcNow;
        // Now is cut back to the start of its UTC hour, for example 14:37 becomes 14:00, so the
        // hourly rows cover only whole past hours.
        var hour = new DateTimeOffset(now.Year, now.Month, now.Day, now.Hour, 0, 0, TimeSpan.Zero);
        string[] names = ["Ленина — Мира", "Садовая — Вокзальная", "Победы — Центральная"];
        for (var i = 0; i < names.Length; i++)
        {
            var id = Guid.NewGuid();
            _intersections.Add(new IntersectionDto
            {
                Id = id,
                Name = names[i],
                DeviceGroupIds = [$"g{i + 1}-signals", $"g{i + 1}-detectors"],
                Mode = (TrafficMode)(i % 3),
            });
            _plans.Add(new PhasePlanDto { IntersectionId = id, Name = "Дневной план" });
            _plans.Add(new PhasePlanDto { IntersectionId = id, Name = "Ночной план" });
            _devices.Add(new DeviceStatusDto { DeviceId = $"ctl-{i + 1}", IntersectionId = id, State = HealthState.Ok });
            // Detector i gets HealthState value i + 1, that is 1, 2 and 3, while controllers stay
            // Ok; GetAlarms reports the ones that are Error or Offline.
            _devices.Add(new DeviceStatusDto { DeviceId = $"det-{i + 1}", IntersectionId = id, State = (HealthState)(i + 1) });
            // Почасовые счётчики транспорта за последние трое суток.
            for (var h = 1; h <= 72; h++)
                _counts.Add((id, hour.AddHours(-h), 200 + (h * 37 + i * 53) % 400));
        }
        _events.Add(new EventLogEntryDto { Time = now.AddHours(-5), Level = EventLevel.Info, Text = "Смена плана на ночной" });
        _events.Add(new EventLogEntryDto { Time = now.AddHours(-2), Level = EventLevel.Warning, Text = "det-2: неисправность" });
        _events.Add(new EventLogEntryDto { Time = now.AddMinutes(-30), Level = EventLevel.Alarm, Text = "det-3: нет связи" });
        _signs.Add(new VariableSignDto { Id = Guid.NewGuid(), Line1 = "Ленина", Line2 = "свободно", Brightness = 80 });
        _signs.Add(new VariableSignDto { Id = Guid.NewGuid(), Line1 = "Садовая", Line2 = "затруднено", Brightness = 60 });
        _scenarios = new ScenarioNodeDto
        {
            Id = "root",
            Name = "Сценарии",
            Children =
            [
                new ScenarioNodeDto { Id = "peak", Name = "Час пик", Children = [new ScenarioNodeDto { Id = "peak-am", Name = "Утро", Rule = "07:00-10:00" }] },
                new ScenarioNodeDto { Id = "events", Name = "Мероприятия" },
            ],
        };
    }

    public IReadOnlyList<IntersectionDto> GetIntersections()
    {
        // Items are rebuilt, so setting Mode on a result leaves the store unchanged, but
        // DeviceGroupIds still refers to the stored list.
        lock (_lock) return _intersections.Select(x => new IntersectionDto { Id = x.Id, Name = x.Name, DeviceGroupIds = x.DeviceGroupIds, Mode = x.Mode }).ToList();
    }

    public IReadOnlyList<PhasePlanDto> GetPlans(Guid id)
    {
        lock (_lock) return _plans.Where(p => p.IntersectionId == id).ToList();
    }

    public bool SetMode(Guid id, TrafficMode mode)
    {
        lock (_lock)
        {
            var x = _intersections.FirstOrDefault(i => i.Id == id);
            if (x is null)
                return false;
            x.Mode = mode;
            return true;
        }
    }

    public IReadOnlyList<DeviceStatusDto> GetDeviceStatuses()
    {
        lock (_lock) return _devices.ToList();
    }

    public IReadOnlyList<EventLogEntryDto> GetEvents(int take)
    {
        // Returns the newest entries first, at most take of them; a take of zero or less gives
        // none.
        lock (_lock) return _events.OrderByDescending(e => e.Time).Take(take).ToList();
    }

    public IReadOnlyList<AlarmDto> GetAlarms()
    {
        lock (_lock)
            return _devices.Where(d => d.State is HealthState.Error or HealthState.Offline)
                .Select(d => new AlarmDto { DeviceId = d.DeviceId, State = d.State }).ToList();
    }

    public TrafficSummaryDto GetTrafficSummary(DateTimeOffset from, DateTimeOffset to)
    {
        // A row counts when from <= Hour < to. For example, 10:00 to 12:00 sums the 10:00 and
        // 11:00 rows, and from >= to gives 0.
        lock (_lock)
            return new TrafficSummaryDto
            {
                From = from,
                To = to,
                TotalVehicles = _counts.Where(c => c.Hour >= from && c.Hour < to).Sum(c => (long)c.Vehicles),
            };
    }

    public ScenarioNodeDto GetScenarioTree()
    {
        // A deep copy, so edits to the result stay out of the store.
        lock (_lock) return Copy(_scenarios);
    }

    public void AddScenario(string name, string? rule)
    {
        // Always adds directly under the root, with ids s1, s2 and so on in call order; the
        // counter moves inside the lock, so ids never repeat.
        lock (_lock) _scenarios.Children.Add(new ScenarioNodeDto { Id = $"s{_nextScenario++}", Name = name, Rule = rule });
    }

    public void AssignToGroups(string id, IReadOnlyList<string> groupIds)
    {
        lock (_lock)
        {
            // An unknown id is ignored; a found node's groups are replaced, not merged.
            var node = Find(_scenarios, id);
            if (node is not null)
                node.DeviceGroupIds = groupIds.ToList();
        }
    }

    public IReadOnlyList<VariableSignDto> GetSigns()
    {
        lock (_lock) return _signs.Select(s => new VariableSignDto { Id = s.Id, Line1 = s.Line1, Line2 = s.Line2, Brightness = s.Brightness }).ToList();
    }

    public bool SetSignContent(Guid id, string line1, string line2) => UpdateSign(id, s => { s.Line1 = line1; s.Line2 = line2; });

    public bool SetBrightness(Guid id, int percent) => UpdateSign(id, s => s.Brightness = percent);

    /// <summary>
    /// A fixed list built on each call; it reads no store data, so it takes no lock.
    /// </summary>
    public UiLayoutResponse GetUiLayout() => new()
    {
        Sections =
        [
            new("intersections", "/api/v1/intersections"),
            new("monitoring", "/api/v1/monitoring/devices/status"),
            new("alarms", "/api/v1/monitoring/alarms"),
            new("reports", "/api/v1/reports/traffic/summary"),
            new("scenarios", "/api/v1/scenarios/tree"),
            new("signs", "/api/v1/signs/displays"),
        ],
    };

    /// <summary>
    /// Changes the stored sign itself under the lock; returns false when no sign has this id.
    /// </summary>
    private bool UpdateSign(Guid id, Action<VariableSignDto> change)
    {
        lock (_lock)
        {
            var sign = _signs.FirstOrDefault(s => s.Id == id);
            if (sign is null)
                return false;
            change(sign);
            return true;
        }
    }

    /// <summary>
    /// Searches depth-first: the node itself, then each child subtree in order. Select is lazy, so
    /// FirstOrDefault stops at the first subtree that finds the id, and null comes back when none
    /// does.
    /// </summary>
    private static ScenarioNodeDto? Find(ScenarioNodeDto node, string id) =>
        node.Id == id ? node : node.Children.Select(c => Find(c, id)).FirstOrDefault(n => n is not null);

    private static ScenarioNodeDto Copy(ScenarioNodeDto n) => new()
    {
        Id = n.Id, Name = n.Name, Rule = n.Rule, DeviceGroupIds = n.DeviceGroupIds.ToList(), Children = n.Children.Select(Copy).ToList(),
    };
}
