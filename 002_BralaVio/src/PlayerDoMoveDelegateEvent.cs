/*
 * Callback type that carries an int id and a List of Vector2 points, named path.
 */
using System.Collections.Generic;
using UnityEngine;

public delegate void PlayerDoMoveDelegateEvent(int id, List<Vector2> path);
