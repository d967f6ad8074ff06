/*
 * Clears the board band by band while a start booster runs. Each time StartBooster is added or
 * replaced, clickable pieces inside its iteration's band are flagged to explode. The component is
 * then replaced with the next lower iteration once the target has fallen past that band, or with
 * the same one otherwise. Iteration zero destroys the booster entity.
 */
using System.Collections.Generic;
using UnityEngine;
using Entitas;

public class StartBoosterSystem : IReactiveSystem, IReactiveExecuteSystem {
	public StartBoosterSystem () {
	}

	public TriggerOnEvent trigger {
		get {
			return CoreMatcher.StartBooster.OnEntityAdded ();
		}
	}

	public void Execute (List<Entity> entities) {
		foreach (var e in entities) {

			ExplodeIteration (e.startBooster.iteration);
		}
	}

	private void ExplodeIteration (int iteration) {

		Entity[] pieceEntities = Pools.core.GetGroup (CoreMatcher.Clickable).GetEntities ();

		List<Entity> availablePieceEntities = new List<Entity>();

		// If ITERATION_COUNT were 5 and ITERATION_SIZE 10, iteration 5 spans START_POINT - 11 to
		// START_POINT - 1, and iteration 4 covers the next ten units down.
		float limitTop = (GameConfig.START_POINT - 1f - (GameConfig.ITERATION_SIZE * (GameConfig.ITERATION_COUNT - iteration)));
		float limitBottom = (GameConfig.START_POINT - 1f - (GameConfig.ITERATION_SIZE * (GameConfig.ITERATION_COUNT - iteration + 1)));

		foreach (var e in pieceEntities) {
			if (e.view.gameObject.transform.position.y <= limitTop) {
				if (e.view.gameObject.transform.position.y >= limitBottom) {
					availablePieceEntities.Add (e);
				}
			}
		}

		foreach (var e in availablePieceEntities) {
			e.IsExplosion (true);
		}

		//爆炸完成之后继续下一个iteration
		if (iteration != 0) {

			float distance = GameConfig.START_POINT - Pools.core.targetEntity.view.transform.position.y;

			// Moves on once the target's depth, counted in bands, passes the bands cleared so far;
			// iteration 4 of 5 needs a depth over one band. A fall faster than 14 is first cut to
			// straight down at 14.
			if ((distance / GameConfig.ITERATION_SIZE) > (GameConfig.ITERATION_COUNT - (iteration))) {

				//进入下一个iteration时,降低速度
				if (Pools.core.targetEntity.view.gameObject.GetComponent<Rigidbody2D>().velocity.y < -14f) {
					Pools.core.targetEntity.view.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2 (0f, -14f);
				}

				Pools.core.ReplaceStartBooster (iteration - 1);
			} else {
				// Replacing with the same value re-triggers this system, so the same band is
				// checked and cleared again on the next pass.
				Pools.core.ReplaceStartBooster (iteration);
			}

		}	else {
			Pools.core.startBoosterEntity.destroy ();
		}
	}

	private void ExplodePieces (List<Entity> availableEntities, int index, int iteration){

		//进入下一个iteration时,降低速度
		if (Pools.core.targetEntity.view.gameObject.GetComponent<Rigidbody2D>().velocity.y < -14f) {
			Pools.core.targetEntity.view.gameObject.GetComponent<Rigidbody2D>().velocity = new Vector2 (0f, -14f);
		}

		//已经爆炸完当前iteration，下一步，爆炸本次符合条件行数
		if (index == availableEntities.Count) {

			//爆炸完成之后继续下一个iteration
			if (iteration != 0) {
				Pools.core.targetEntity.view.transform.position = new Vector3 (0, Pools.core.targetEntity.view.transform.position.y, 0);
				Pools.core.ReplaceStartBooster (iteration - 1);
			} else {
				Pools.core.ReplaceStartBooster (iteration);
			}

		}
		//爆炸一个，继续下一个
		else {

			availableEntities [index].IsExplosion (true);

			LeanTween.delayedCall (0.2f / availableEntities.Count, () => {
				ExplodePieces (availableEntities, index+1, iteration);
			});
		}
	}
}
