/*
 * Single UI-pool entity holding the current score; ScoreSystem reacts to it.
 */
using Entitas;
using Entitas.CodeGenerator;

[SingleEntity]
[Ui]
public class ScoreComponent : IComponent
{
    public int value;
}
