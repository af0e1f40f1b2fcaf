/*
 * Empty location type that takes all its behavior from LocationDefault, parameterized by itself.
 */
using UnityEngine;

public class EventPage01 : LocationDefault<EventPage01> {
}
