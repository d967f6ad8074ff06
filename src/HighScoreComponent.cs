/*
 * Single UI-pool entity holding the best score for the current mode.
 */
using Entitas;
using Entitas.CodeGenerator;

[SingleEntity]
[Ui]
public class HighScoreComponent : IComponent
{
    public int value;
}
