/*
 * A singleton of inspector-edited color arrays, each shown as a named Odin palette; the InfoBox
 * labels tie _levels to the camera and the others to blocks, ground, gradient and flicker.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace QuadaNex
{
    public class ColorManager : MonoSingleton<ColorManager>
    {
        [InfoBox("Цвета камеры")]
        [ColorPalette("Levels")]
        public Color[] _levels;

        [InfoBox("Цвета Блоков")]
        [ColorPalette("Blocks")]
        public Color[] _blocks;

        [InfoBox("Цвета земли")]
        [ColorPalette("Ground")]
        public Color[] _ground;

        [InfoBox("Цвета градиента")]
        [ColorPalette("Gradient")]
        public Color[] _gradient;

        [InfoBox("Цвета мерцания")]
        [ColorPalette("Flicker")]
        public Color[] _flicker;
    }
}
