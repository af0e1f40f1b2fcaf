/*
 * Empty location type; all behaviour comes from LocationDefault keyed on EventPage08.
 */
using UnityEngine;

public class EventPage08 : LocationDefault<EventPage08>
{
}
