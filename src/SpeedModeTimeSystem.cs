/*
 * Counts speed mode's time down every frame by GameConfig.ExecutionTime while the mode is active.
 * Once the time reaches zero or below, it marks the mode inactive and raises game over if it is
 * not already set.
 */
using Entitas;

public class SpeedModeTimeSystem : IExecuteSystem
{
    bool isTimeUp;

    int distance;

    public void Execute()
    {
        if (Pools.core.hasSpeedMode && Pools.core.speedMode.isActive && !isTimeUp)
        {
            float remainingTime = Pools.core.speedMode.remainingTime - GameConfig.ExecutionTime;
            int lastCheckPoint = Pools.core.speedMode.lastCheckPoint;
            int maxSecond = Pools.core.speedMode.maxSecond;

            Pools.core.ReplaceSpeedMode(true, remainingTime, lastCheckPoint, maxSecond);
        }

        // isTimeUp latches, so the inactive replace and the game-over check happen once per system
        // instance. This check also runs while the mode is inactive.
        if (!isTimeUp && Pools.core.hasSpeedMode && Pools.core.speedMode.remainingTime <= 0f)
        {
            isTimeUp = true;

            float time = Pools.core.speedMode.remainingTime;
            int lastCheckPoint = Pools.core.speedMode.lastCheckPoint;
            int maxSecond = Pools.core.speedMode.maxSecond;

            Pools.core.ReplaceSpeedMode(false, time, lastCheckPoint, maxSecond);

            if (!Pools.core.isGameOver)
            {
                Pools.core.CreateEntity().IsGameOver(true);
            }
        }
    }
}
