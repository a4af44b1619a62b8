/*
 * Callback type that carries an id, a Vector2 fromPos, a float rote and a skillId.
 */
using UnityEngine;

public delegate void PlayerFireDelegateEvent(int id, Vector2 fromPos, float rote, int skillId);
