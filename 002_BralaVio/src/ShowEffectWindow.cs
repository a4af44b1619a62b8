/*
 * Callback type that takes an EffectWindowType value and a Character.
 */
using BrateLix.Scene.Characters;

public delegate void ShowEffectWindow(EffectWindowType type, Character character);
