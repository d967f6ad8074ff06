/*
 * Single core-pool entity holding the current tutorial step, set by TutorialSystem.
 */
using Entitas;
using Entitas.CodeGenerator;

[Core]
[SingleEntity]
public class TutorialComponent : IComponent
{
    public int step;
}
