/*
 * Empty location type; all behaviour comes from LocationDefault keyed on EventPage07.
 */
using UnityEngine;

public class EventPage07 : LocationDefault<EventPage07>
{
}
