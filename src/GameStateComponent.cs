/*
 * Core-pool component holding the game state data on the single entity allowed.
 */
using Entitas;
using Entitas.CodeGenerator;
using UnityEngine;

[Core, SingleEntity]
public class GameStateComponent : IComponent
{
    public GameStateData data;
}
