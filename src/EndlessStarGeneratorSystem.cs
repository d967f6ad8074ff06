/*
 * Keeps one star ruler ten units below the deepest ten-unit mark reached. Initialize places the
 * first from the current depth, so a target camera must already exist. Execute adds the next each
 * time the depth lands on a new multiple of ten.
 */
using System.Collections.Generic;
using Entitas;

public class EndlessStarGeneratorSystem : IInitializeSystem, IReactiveSystem {
	int distance;
	int createdStar;

	public EndlessStarGeneratorSystem () {

	}

	public void Initialize () {
		distance = (int)(GameConfig.START_POINT - Pools.core.targetCamera.position.y);
		createdStar = distance / 10;
		// At depth 37, createdStar becomes 3 and the star goes at START_POINT minus 40.
		ObjectCreator.CreateStar (new CustomVector3 (GameConfig.RULER_STAR_POSITION_X, GameConfig.START_POINT - distance / 10 * 10 - 10f, 0));
	}

	public TriggerOnEvent trigger {
		get {
			return CoreMatcher.TargetCamera.OnEntityAdded ();
		}
	}

	public void Execute (List<Entity> entities) {
		foreach (var e in entities) {
			distance = (int)(GameConfig.START_POINT - Pools.core.targetCamera.position.y);
			if (distance % 10 == 0) {
				if (distance / 10 > createdStar) {
					createdStar = distance / 10;
					ObjectCreator.CreateStar(new CustomVector3(GameConfig.RULER_STAR_POSITION_X, GameConfig.START_POINT - distance / 10 * 10 - 10f, 0));
				}
			}
		}
	}
}
