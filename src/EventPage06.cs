/*
 * Empty location type; all behaviour comes from LocationDefault keyed on EventPage06.
 */
using UnityEngine;

public class EventPage06 : LocationDefault<EventPage06>
{
}
