/*
 * Whenever the camera's recorded depth advances, a star ruler at exactly the current whole depth,
 * offset by the camera tracking point, is rewarded. Rulers three or more units behind are
 * destroyed.
 */
using System.Collections.Generic;
using Entitas;

public class EndlessStarCollectorSystem : IReactiveSystem, IReactiveExecuteSystem {
	int distance;
	public TriggerOnEvent trigger {
		get {
			return CoreMatcher.TargetCamera.OnEntityAdded ();
		}
	}

	public void Execute (List<Entity> entities) {

		Entity[] starEntities = Pools.core.GetGroup (CoreMatcher.StarRuler).GetEntities ();

		foreach (var e in entities) {
			distance = (int)(GameConfig.START_POINT - Pools.core.targetCamera.position.y + GameConfig.CAMERA_TRACKING_POINT);
			foreach (var star in starEntities) {
				//检测星星是否到达计数区
				if (star.starRuler.depth == distance) {
					// During a start booster no UI star is given, but the reward call below still
					// runs.
					if (!Pools.core.hasStartBooster) {
						Pools.ui.starEntity.ReplaceStar (Pools.ui.star.value + 1);
						star.IsCollectStar (true);
					}

					Main.GetInstance().GetGameModeGameObject().GetComponent<SaveGameController>().SetRewardGame();
					//已经超过管道，则清理
				} else if (distance - star.starRuler.depth >= 3) {
					Pools.core.DestroyEntity (star);
				}
			}
		}

	}
}
