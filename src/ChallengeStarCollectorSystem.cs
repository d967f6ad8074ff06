/*
 * Whenever the camera's recorded depth advances, checks each challenge ruler star. A star at
 * exactly the current whole depth adds to the run's star tally; if it also beats the level's saved
 * star count, it awards a UI star, saves progress and is flagged collected. Stars three or more
 * units behind are destroyed.
 */
using System;
using System.Collections.Generic;
using Entitas;

public class ChallengeStarCollectorSystem : IReactiveSystem, IReactiveExecuteSystem {
	int distance;
	public TriggerOnEvent trigger {
		get {
			return CoreMatcher.TargetCamera.OnEntityAdded ();
		}
	}

	public void Execute (List<Entity> entities) {

		Entity[] starEntities = Pools.core.GetGroup (CoreMatcher.ChallengeStarRuler).GetEntities ();

		foreach (var e in entities) {
			// Truncated depth of the camera below the start point; a camera 12.7 units below it
			// gives 12.
			distance = (int)(GameConfig.START_POINT - Pools.core.targetCamera.position.y);
			foreach (var star in starEntities) {
				//检测星星是否到达计数区
				if (star.challengeStarRuler.depth == distance) {
					if (star.challengeStarRuler.count < 3) {
						Pools.core.gameState.data.challengeStar++;
					}
					//设置本次关卡星数
					if (star.challengeStarRuler.count > Pools.core.gameState.data.starCount) {
						if (star.challengeStarRuler.count < 3) {
							Pools.ui.starEntity.ReplaceStar (Pools.ui.star.value + 1);

							//计数
							if (Pools.core.challenge.type.Equals (ChallengeType.DAILY)) {
								GameServices.GetDailyChallengeManager ().SetDailyChallengeData (Pools.core.challenge.data.id, star.challengeStarRuler.count);
							} else {
								GameServices.GetChallengeManager ().SetChallengeData (Pools.core.challenge.data.id, star.challengeStarRuler.count, Pools.core.challenge.type);
							}

							star.IsCollectStar (true);
						}
					}
					//已经超过管道，则清理
				} else if (distance - star.challengeStarRuler.depth >= 3) {
					Pools.core.DestroyEntity (star);
				}
			}
		}

	}
}
