/*
 * Callback type that takes one Character, named Owner, and returns nothing.
 */
using BrateLix.Scene.Characters;

namespace BrateLix.HUD.Windows
{
    public delegate void OnDoConllectDelegateEvent(Character Owner);
}
