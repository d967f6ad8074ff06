/*
 * Data-free flag component registered in both the UI and core pools.
 */
using Entitas;

[Ui]
[Core]
public class TriggerHighScoreComponent : IComponent
{

}
