/*
 * Places the level's three ruler stars at one, two and three thirds of the total pattern height,
 * starting one level height up.
 */
using Entitas;

public class ChallengeStarGeneratorSystem : IInitializeSystem {

	public ChallengeStarGeneratorSystem () {
	}

	public void Initialize () {

		int patternCount = Pools.core.challenge.data.challengePatternData.Count;

		for (int i = 0; i < 3; i++) {

			// Stars already earned are created disabled.
			bool isEnabled = Pools.core.gameState.data.starCount >= i + 1 ? false : true;

			ObjectCreator.CreateChallengeStar (
				new CustomVector3 (
					GameConfig.RULER_STAR_POSITION_X,
					GameConfig.LEVEL_HEIGHT - patternCount * GameConfig.LEVEL_HEIGHT * (i + 1) / 3f,
					0
				),
				isEnabled,
				i + 1
			);

		}

	}
}
