/*
 * Step number assigned to a clickable entity by TutorialPieceSystem.
 */
using Entitas;
using Entitas.CodeGenerator;

[Core]
[SingleEntity]
public class TutorialPieceComponent : IComponent
{
    public int step;
}
