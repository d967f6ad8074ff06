/*
 * Declares two Entitas components tagged [Core], each holding one CustomVector3 color.
 */
using Entitas;
using UnityEngine;

    [Core]
    public class ColorComponent : IComponent
    {
        public CustomVector3 color;
    }

    [Core]
    public class StrokeColorComponent : IComponent
    {
        public CustomVector3 color;
    }
