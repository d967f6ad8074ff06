using System;
using UnityEngine;
using Entitas;

/// <summary>
/// Moves the camera along with the ball each frame, as long as the ball stays near the centre line.
/// </summary>
public class TargetCameraSystem : IExecuteSystem {
	private int distance;
	private int numberOfLoadedLevels;
	private float startPoint = GameConfig.START_POINT;
	private float thresholdValue = GameConfig.CAMERA_FOLLOW_THRESHOLD;
	private float camTrackingValue = GameConfig.CAMERA_TRACKING_POINT;

	public TargetCameraSystem () {

	}

	public void Execute () {

		Entity target = Pools.core.targetEntity;
		Entity targetCam = Pools.core.targetCameraEntity;

		if (target != null && targetCam != null) {
			// No following while the ball is off to the side by the threshold or more.
			if (Math.Abs (target.view.transform.position.x) < thresholdValue)
			{
				// The camera stays CAMERA_TRACKING_POINT above the ball, set back by LEVEL_HEIGHT
				// on z.
				CustomVector3 newPosition = new CustomVector3 (0, target.view.transform.position.y - camTrackingValue, -GameConfig.LEVEL_HEIGHT);
				targetCam.view.transform.position = newPosition.ToVector3();

				//当前目标视口点
				// Truncated as the star, checkpoint and score systems truncate their depth, so each
				// replace below brings them a whole depth they have not seen yet.
				int currentPosition = (int)(startPoint - target.view.transform.position.y);

				//万一用户本次游戏跌落，那么就自动停止记录位置
				if(currentPosition > distance){
					distance = currentPosition;
					// Replacing the component is what triggers the star collector and generator
					// systems, so they run only on new depth.
					targetCam.ReplaceTargetCamera (newPosition);
				}
			}
		}
	}
}
