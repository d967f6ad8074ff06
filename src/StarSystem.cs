/*
 * Loads the saved star total into a new UI entity at start, and writes it back to storage whenever
 * the Star component is added or replaced.
 */
using System.Collections.Generic;
using Entitas;

public class StarSystem : IInitializeSystem, IReactiveSystem {
	public StarSystem () {
	}

	public void Initialize () {
		Pools.ui.CreateEntity ().AddStar (GameServices.GetDB ().GetInt (GameConfig.STAR_KEY, 0));
	}

	public TriggerOnEvent trigger {
		get {
			return UiMatcher.Star.OnEntityAdded ();
		}
	}

	public void Execute (List<Entity> entities) {
		foreach (var e in entities) {
			GameServices.GetDB ().SetInt (GameConfig.STAR_KEY, e.star.value);
		}
	}
}
