/*
 * Declares a void callback that passes a Unity GameObject to its subscribers.
 */
using UnityEngine;

namespace BralaVio.FightCorpse.Scene.NewStep
{
    public delegate void ClickButtonDelegateEvent(GameObject btn);
}
