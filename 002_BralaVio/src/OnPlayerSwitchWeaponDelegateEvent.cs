/*
 * Callback type that carries an id, a Vector2 fromPos, a weaponId and a state.
 */
using UnityEngine;

public delegate void OnPlayerSwitchWeaponDelegateEvent(int id, Vector2 fromPos, int weaponId, int state);
