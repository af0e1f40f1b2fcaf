/*
 * Empty location type relying only on LocationDefault, passing itself as the type argument.
 */
using UnityEngine;

public class EventPage03: LocationDefault<EventPage03> {
}
