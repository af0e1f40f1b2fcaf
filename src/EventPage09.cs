/*
 * Empty location type; all behaviour comes from LocationDefault keyed on EventPage09.
 */
using UnityEngine;

public class EventPage09 : LocationDefault<EventPage09>
{
}
